/*
 * Event log access shared by the services. The Windows event log exists only on Windows; elsewhere
 * the framework's event log writes where its host puts it, or nowhere.
 */
using System.Diagnostics;

namespace Melvitia.ServiceUtils
{
	public static class EventLogHelper
	{
		/// <summary>
		/// An EventLog writing under source, into the log the source was created for (see the
		/// services' CreateEventLogAndSources).
		/// </summary>
		public static EventLog CreateEventLogForSource(string source)
		{
			return new EventLog() { Source = source };
		}
	}
}
