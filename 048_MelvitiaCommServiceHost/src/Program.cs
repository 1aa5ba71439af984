/*
 * The communication service program. Interactive runs pass the arguments to helpers that install or
 * uninstall the service and create or delete its event log. Runs under the service control manager
 * (or mono-service) host one CommService.
 */
using Melvitia.ServiceUtils;
using System;
using System.Reflection;
using System.ServiceProcess;

namespace Melvitia.CommServiceHost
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
                ServiceHelper.InstallUninstallService(Assembly.GetExecutingAssembly().Location, args, CommServiceEventLogHelper.CreateEventLogAndSources, CommServiceEventLogHelper.DeleteEventLog);
                ServiceHelper.CreateDeleteEventLog(args, CommServiceEventLogHelper.CreateEventLogAndSources, CommServiceEventLogHelper.DeleteEventLog);
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                {
                    new CommService()
                };
                // Blocks until the service stops.
                ServiceBase.Run(ServicesToRun);
            }
        }
    }
}
