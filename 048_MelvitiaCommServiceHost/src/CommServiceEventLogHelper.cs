using System.Diagnostics;

namespace Melvitia.CommServiceHost
{
    public static class CommServiceEventLogHelper
    {
        public const string SERVICE_NAME = "CommServiceSvc";
        public const string LOG = "Communication Service";
        /// <summary>
        /// The source the detector writes its start errors under (013 DetectorService)
        /// </summary>
        public const string SERVICE_SRC = "Communication Service for measuring devices and dataloggers - Service";

        ////<summary>Create Event Viewer log file and source, if needed</summary>
        public static void CreateEventLogAndSources()
        {
            if (!EventLog.SourceExists(SERVICE_SRC)) { EventLog.CreateEventSource(new EventSourceCreationData(SERVICE_SRC, LOG)); }
        }

        ////<summary>Delete event viewer log file and all sources</summary>
        public static void DeleteEventLog() { EventLog.Delete(LOG); }
    }
}
