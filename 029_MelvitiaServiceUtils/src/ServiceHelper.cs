/*
 * What a service program does when started from the command line instead of by the service control
 * manager: the first argument asks to install or uninstall the service, or to create or delete its
 * event log. Other arguments do nothing. Installing uses the Installer classes the program holds.
 */
using System;
using System.Configuration.Install;

namespace Melvitia.ServiceUtils
{
	public static class ServiceHelper
	{
		/// <summary>
		/// -install: installs the service from exePath, then creates its event log; -uninstall:
		/// uninstalls it, then deletes its event log.
		/// </summary>
		public static void InstallUninstallService(string exePath, string[] args, Action createEventLog, Action deleteEventLog)
		{
			switch (GetCommand(args))
			{
				case "install":
					ManagedInstallerClass.InstallHelper(new[] { exePath });
					createEventLog();
					break;
				case "uninstall":
					ManagedInstallerClass.InstallHelper(new[] { "/u", exePath });
					deleteEventLog();
					break;
			}
		}

		/// <summary>
		/// -createeventlog and -deleteeventlog alone, for a service installed otherwise.
		/// </summary>
		public static void CreateDeleteEventLog(string[] args, Action createEventLog, Action deleteEventLog)
		{
			switch (GetCommand(args))
			{
				case "createeventlog":
					createEventLog();
					break;
				case "deleteeventlog":
					deleteEventLog();
					break;
			}
		}

		private static string GetCommand(string[] args)
		{
			return args == null || args.Length == 0 ? string.Empty : args[0].TrimStart('-', '/').ToLowerInvariant();
		}
	}
}
