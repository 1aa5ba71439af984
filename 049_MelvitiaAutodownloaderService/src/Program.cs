/*
 * The Autodownloader service program. Interactive runs pass the arguments to helpers that install or
 * uninstall the service and create or delete its event log. Runs under the service control manager
 * (or mono-service) host one AutodownloaderService.
 */
using Melvitia.AutodownloaderCommon;
using Melvitia.ServiceUtils;
using System;
using System.Reflection;
using System.ServiceProcess;

namespace Melvitia.AutodownloaderService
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
                ServiceHelper.InstallUninstallService(Assembly.GetExecutingAssembly().Location, args, AutodownloaderEventLogHelper.CreateEventLogAndSources, AutodownloaderEventLogHelper.DeleteEventLog);
                ServiceHelper.CreateDeleteEventLog(args, AutodownloaderEventLogHelper.CreateEventLogAndSources, AutodownloaderEventLogHelper.DeleteEventLog);
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                    new AutodownloaderService()
                };
                // Blocks until the service stops.
                ServiceBase.Run(ServicesToRun);
            }
        }
    }
}
