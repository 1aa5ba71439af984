using System;
using System.Linq;
using System.Diagnostics;

namespace Melvitia.AutodownloaderCommon
{
	public static class AutodownloaderEventLogHelper
    {
		#region Public methods
		////<summary>Create Event Viewer log file and sources, if needed</summary>
		public static void CreateEventLogAndSources()
        {
			EventSourceCreationData evntSrcCreateData;

			//If an Autodownloader event log exists with a name other than "Autodownloader", delete it.  (Takes care of naming log with complete name, rather than truncated when created.)
			try
			{
				string oldLogName = EventLog.GetEventLogs().Where(l => l.Log.StartsWith(Consts.LOG.Substring(0, 8), StringComparison.Ordinal)).Select(l => l.Log).FirstOrDefault();
				if (oldLogName != null && oldLogName != Consts.LOG) EventLog.Delete(oldLogName);
			}
			catch {; }

			//Create event source for Autodownloader service
			evntSrcCreateData = new EventSourceCreationData(Consts.AUTODOWNLOADER_SRC, Consts.LOG);
			if (!EventLog.SourceExists(Consts.AUTODOWNLOADER_SRC)) { EventLog.CreateEventSource(evntSrcCreateData); }

			//Create event source for business object
			evntSrcCreateData.Source = Consts.AUTODOWNLOADER_BUSINESS_SRC;
			if (!EventLog.SourceExists(Consts.AUTODOWNLOADER_BUSINESS_SRC)) { EventLog.CreateEventSource(evntSrcCreateData); }

			//Guarantee a decent log file size
			try { new EventLog(Consts.LOG).MaximumKilobytes = 16384; }
			catch {; }
		}

		////<summary>Delete event viewer log file and all sources</summary>
		public static void DeleteEventLog() { EventLog.Delete(Consts.LOG); }
		#endregion
	}
}
