/*
 * Runs the communication service's start and stop cycle: OnStart opens one ServiceHost for the
 * operations (CommServiceWcf) and one for the duplex detector (DetectorService), each on the
 * endpoints of the program's .config; OnStop closes them. A failure during start is written to the
 * event log and rethrown, so the start fails.
 */
using Melvitia.CommService.Logic;
using Melvitia.CommService.Wcf;
using Melvitia.ServiceUtils;
using System;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceProcess;

namespace Melvitia.CommServiceHost
{
    internal class CommService : ServiceBase
    {
        private ServiceHost commServiceHost;
        private ServiceHost detectorServiceHost;
        private DetectorService detectorService;

        private EventLog EventLog { get; set; }

        public CommService()
        {
            this.ServiceName = CommServiceEventLogHelper.SERVICE_NAME;
            this.AutoLog = false;
            this.EventLog = EventLogHelper.CreateEventLogForSource(CommServiceEventLogHelper.SERVICE_SRC);
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                OpenHosts();
            }
            catch (Exception ex)
            {
                WriteEntry(string.Format("Starting service failed: {0}", new Melvitia.Exceptions.ExcExplorer(ex).FullDebug), EventLogEntryType.Error);
                CloseHosts();
                throw;
            }
            WriteEntry("Service started...", EventLogEntryType.Information);
        }

        protected override void OnStop()
        {
            CloseHosts();
            WriteEntry("Service stopped...", EventLogEntryType.Information);
        }

        /// <summary>
        /// Opens both hosts; the detector is one instance for all its clients.
        /// </summary>
        public void OpenHosts()
        {
            ManagerThread.Instance.Start();

            this.commServiceHost = new ServiceHost(typeof(CommServiceWcf));
            this.commServiceHost.Open();

            this.detectorService = new DetectorService();
            this.detectorServiceHost = new ServiceHost(this.detectorService);
            this.detectorServiceHost.Open();
        }

        public void CloseHosts()
        {
            CloseHost(ref this.detectorServiceHost);
            CloseHost(ref this.commServiceHost);
            if (this.detectorService != null)
            {
                this.detectorService.Dispose();
                this.detectorService = null;
            }
        }

        private static void CloseHost(ref ServiceHost host)
        {
            if (host == null)
                return;
            try
            {
                host.Close(TimeSpan.FromSeconds(2));
            }
            catch (Exception)
            {
                host.Abort();
            }
            host = null;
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
