using System;
using System.Linq;
using System.Diagnostics;

namespace Melvitia.DataLinkCommon
{
	public static class DatalinkEventLogHelper
	{
		public const string LOG = "DataLink";
		public const string SERVICE_SRC = "DataLink - Service";
		public const string COMMUNICATION_SRC = "DataLink - Communication";
		public const string BUSINESS_SRC = "DataLink - Business";

		#region Public methods
		////<summary>Create Event Viewer log file and sources, if needed</summary>
		public static void CreateEventLogAndSources()
		{
			//If a DataLink event log exists with a name other than "DataLink", delete it.
			try
			{
				string oldLogName = EventLog.GetEventLogs().Where(l => l.Log.StartsWith(LOG, StringComparison.Ordinal)).Select(l => l.Log).FirstOrDefault();
				if (oldLogName != null && oldLogName != LOG) EventLog.Delete(oldLogName);
			}
			catch {; }

			//Create event sources for the service, the communication and the business
			foreach (string source in new[] { SERVICE_SRC, COMMUNICATION_SRC, BUSINESS_SRC })
			{
				if (!EventLog.SourceExists(source)) { EventLog.CreateEventSource(new EventSourceCreationData(source, LOG)); }
			}

			//Guarantee a decent log file size
			try { new EventLog(LOG).MaximumKilobytes = 16384; }
			catch {; }
		}

		////<summary>Delete event viewer log file and all sources</summary>
		public static void DeleteEventLog() { EventLog.Delete(LOG); }
		#endregion
	}
}
