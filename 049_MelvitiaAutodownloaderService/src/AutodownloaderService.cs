/*
 * Runs the Autodownloader's start and stop cycle. OnStart creates the business layer, which reads
 * AutodownloaderConfiguration.xml from the program's app data folder and downloads the planned
 * devices through the communication service; OnStop stops it and waits for it. A failure during start
 * is written to the event log and rethrown, so the start fails.
 */
using Melvitia.AutodownloaderBusiness;
using Melvitia.AutodownloaderCommon;
using Melvitia.ServiceUtils;
using System;
using System.Diagnostics;
using System.ServiceProcess;

namespace Melvitia.AutodownloaderService
{
    internal class AutodownloaderService : ServiceBase
    {
        private BusinessManagerWrapper businessManagerWrapper;

        private EventLog EventLog { get; set; }

        public AutodownloaderService()
        {
            this.ServiceName = Consts.AUTODOWNLOADER_SVC_NAME;
            this.AutoLog = false;
            this.EventLog = EventLogHelper.CreateEventLogForSource(Consts.AUTODOWNLOADER_SRC);
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                BusinessLog.Instance.EventLog = EventLogHelper.CreateEventLogForSource(Consts.AUTODOWNLOADER_BUSINESS_SRC);
                this.businessManagerWrapper = BusinessManagerWrapper.Create();
            }
            catch (Exception ex)
            {
                WriteEntry(string.Format("Starting service failed: {0}", ex.Message), EventLogEntryType.Error);
                throw;
            }
            WriteEntry("Service started...", EventLogEntryType.Information);
        }

        protected override void OnStop()
        {
            this.businessManagerWrapper.Stop();
            WriteEntry("Service stopped...", EventLogEntryType.Information);
        }

        /// <summary>
        /// The event log exists only on Windows; elsewhere an entry that cannot be written is dropped.
        /// </summary>
        private void WriteEntry(string message, EventLogEntryType type)
        {
            try
            {
                EventLog.WriteEntry(message, type);
            }
            catch (Exception)
            {
                Console.Error.WriteLine(message);
            }
        }
    }
}
