/*
 * Runs the service's start and stop cycle. The constructor sets up event logs and keeps one for
 * service messages. OnStart configures the two logs from application settings, reads the rest of
 * the configuration from the registry, opens the diagnostic HTTP endpoint and then creates the
 * business layer. OnStop shuts these down in turn. A failure during start is written to the event
 * log and rethrown, so the start fails.
 */
using Melvitia.DataLinkBusiness;
using Melvitia.DataLinkCommon;
using Melvitia.ServiceUtils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.ServiceProcess;

namespace Melvitia.DataLinkService
{
    internal class DataLinkService : ServiceBase
    {
        private BusinessManagerWrapper businessManagerWrapper;
        private WebServer diagWebSrv;
        private IContainer components;

        private EventLog EventLog { get; set; }
        public DataLinkService()
        {
            InitializeComponent();

            this.ServiceName = "DataLinkSvc";

            // Event log and sources are set up first, because the next line builds an EventLog for
            // one of those sources by name.
            DatalinkEventLogHelper.CreateEventLogAndSources();
            this.EventLog = EventLogHelper.CreateEventLogForSource("DataLink - Service");
        }
        protected override void OnStart(string[] args)
        {
            try
            {
                // Logs are configured before anything else, so the configuration dump below goes
                // to configured loggers.
                LogCfgHelper.ApplyConfToLog(Properties.Settings.Default.CommunicationLog, DataLinkCommunication.CommLog.Instance, "DataLink - Communication");
                LogCfgHelper.ApplyConfToLog(Properties.Settings.Default.BusinessLog, BusinessLog.Instance, "DataLink - Business");
                EventLog.WriteEntry("Log and loggers info: " + Environment.NewLine + BusinessLog.Instance.ToDebugString() + Environment.NewLine + DataLinkCommunication.CommLog.Instance.ToDebugString());

                DataLinkConfig.Instance.ReadConfFromRegistry();
                // The password is never read for this dump; it is written as a fixed mask.
                BusinessLog.Append(LogTypeEnum.Debug, $"DATALINK CONFIGURATION:" + Environment.NewLine +
                    $"DiagPort: {DataLinkConfig.Instance.DiagPort}" + Environment.NewLine +
                    $"DeviceServerPort: {DataLinkConfig.Instance.DeviceServerPort}" + Environment.NewLine +
                    $"ProgramServerMaxStartAttempts: {DataLinkConfig.Instance.ProgramServerMaxStartAttempts}" + Environment.NewLine +
                    $"ProgramServerPortRangeFrom: {DataLinkConfig.Instance.ProgramServerPortRangeFrom}" + Environment.NewLine +
                    $"ProgramServerPortRangeTo: {DataLinkConfig.Instance.ProgramServerPortRangeTo}" + Environment.NewLine +
                    $"ClientConnectionHealthCheckDelayInMs: {DataLinkConfig.Instance.ClientConnectionHealthCheckDelayInMs}" + Environment.NewLine +
                    $"DATABASE CONNECTION:" + Environment.NewLine +
                    $"Device type: {DataLinkConfig.Instance.ConnPars.ServerType}" + Environment.NewLine +
                    $"server: {DataLinkConfig.Instance.ConnPars.Server}" + Environment.NewLine +
                    $"db: {DataLinkConfig.Instance.ConnPars.Database}" + Environment.NewLine +
                    $"osauth: {DataLinkConfig.Instance.ConnPars.OSAuth}" + Environment.NewLine +
                    $"user: {DataLinkConfig.Instance.ConnPars.User}" + Environment.NewLine +
                    $"pwd: ********" + Environment.NewLine);

                // Any failure, for example a diagnostic port already bound, is replaced by one
                // exception with a port hint, and the original message is lost.
                try
                {
                    // The "*" host in the prefix listens on the diagnostic port for any host name,
                    // under /diag/.
                    this.diagWebSrv = new WebServer(DiagResponse, $"http://*:{DataLinkConfig.Instance.DiagPort}/diag/");
                    this.diagWebSrv.Run();
                }
                catch
                {
                    throw new Exception($"Starting HTTP Server for diagnostic failed. Check if Diagnostic TCP listening port is not in use.");
                }

                // Created only after the diagnostic server runs; if this throws, the outer catch
                // stops that server.
                this.businessManagerWrapper = BusinessManagerWrapper.Create();
                Statistics.SetStartDt();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(string.Format("Starting service failed: {0}", ex.Message), EventLogEntryType.Error);
                // The field stays null if the failure came before WebServer was built; otherwise
                // the server is stopped and cleared, even when Run itself threw.
                if(this.diagWebSrv != null)
                {
                    this.diagWebSrv.Stop();
                    this.diagWebSrv = null;
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
            EventLog.WriteEntry("Service started...");

        }
        protected override void OnStop()
        {
            // The business layer stops first, while the diagnostic server is still running.
            this.businessManagerWrapper.Stop();
            this.diagWebSrv.Stop();
            this.diagWebSrv = null;
            EventLog.WriteEntry("Service stopped...");
        }

        public static string DiagResponse(HttpListenerRequest request)
        {
            // The request is ignored: every path under the prefix gets the same text.
            return Diag.GetDiag();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoLog false turns off ServiceBase's automatic start and stop entries; the service
        /// writes its own through EventLog.
        /// </summary>
        private void InitializeComponent()
        {
            // DataLinkSvc
            this.AutoLog = false;
        }
    }
}
