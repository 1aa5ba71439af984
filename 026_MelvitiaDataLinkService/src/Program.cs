/*
 * Interactive runs pass the arguments to helpers that install or uninstall the service and create
 * or delete its event logs. Runs under the service control manager host one DataLinkService.
 */
using Melvitia.DataLinkCommon;
using Melvitia.ServiceUtils;
using System;
using System.Reflection;
using System.ServiceProcess;

namespace Melvitia.DataLinkService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // False when started as a service.
            if (Environment.UserInteractive)
            {
                ServiceHelper.InstallUninstallService(Assembly.GetExecutingAssembly().Location, args, DatalinkEventLogHelper.CreateEventLogAndSources, DatalinkEventLogHelper.DeleteEventLog);
                ServiceHelper.CreateDeleteEventLog(args, DatalinkEventLogHelper.CreateEventLogAndSources, DatalinkEventLogHelper.DeleteEventLog);
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                    new DataLinkService()
                };
                // Blocks until the service stops.
                ServiceBase.Run(ServicesToRun);
            }
        }
    }
}
