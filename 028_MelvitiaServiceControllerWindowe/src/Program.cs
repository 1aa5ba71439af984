/*
 * Acts both as the launcher-side API and as the helper process it launches: the public Do...
 * methods start this same executable hidden with an action string and service name, and Main
 * parses those arguments back and acts on the named service. ActionToArgStr and ArgStrToAction
 * must stay exact mirrors, since they form the protocol between the two sides. Start, Stop and
 * OpenAppConfig are fire-and-forget, with errors shown in a message box. StopUpdatefileStart is
 * awaited by the caller and reports failure only through exit code -1 and the text written to the
 * error file it was given.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows;

namespace Melvitia.ServiceControllerWindowed
{
    public class Controller
    {
        public enum ActionEnum
        {
            Start,
            Stop,
            OpenAppConfig,
            StopUpdatefileStart
        }

        /// <summary>
        /// Each string is used by both ActionToArgStr and ArgStrToAction, so changing one changes
        /// what both launcher and helper expect.
        /// </summary>
        private const string ARG_START = "-start";
        private const string ARG_STOP = "-stop";
        private const string ARG_OPEN_APP_CONFIG = "-openappconfig";
        private const string ARG_STOP_UPDATEFILE_START = "-stopupdatefilestart";

        /// <summary>
        /// Upper bound for each separate waitForStatus call, so a full StopUpdatefileStart can wait
        /// about 40 seconds in total.
        /// </summary>
        private const int POLLING_STOP_TIMEOUT_MS = 20000;


        /// <summary>
        /// Main returns void and the outer catch only shows a message box, so the exit code is 0
        /// for every failure except those in StopUpdatefileStart.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                // Only the action and service name are required here; extra arguments are ignored
                // by every action except StopUpdatefileStart.
                if (args.Length < 2)
                {
                    throw new ArgumentException($"Communication Service controller called with less then {2} parameters.");
                }

                var action = ArgStrToAction(args[0]);
                var svcName = args[1];
                // The name is not checked here; an unknown service fails on the first Status read
                // in CanStart or CanStop, and the outer catch reports it.
                var sc = new ServiceController(svcName);

                switch (action)
                {
                    case ActionEnum.Start:
                        // Start is only issued from Stopped and is not awaited, so a StartPending
                        // or Running service is left as it is and the process exits at once.
                        if (CanStart(sc))
                        {
                            sc.Start();
                        }

                        break;

                    case ActionEnum.Stop:
                        if (CanStop(sc))
                        {
                            sc.Stop();
                        }

                        break;

                    case ActionEnum.OpenAppConfig:
                        // Escapes backslash and single quote for the WQL string literal; for
                        // example a'b becomes a\'b.
                        var escapedSvcName = svcName.Replace("\\", "\\\\").Replace("'", "\\'");
                        var objSearcher = new ManagementObjectSearcher(new WqlObjectQuery($"SELECT * FROM Win32_Service WHERE Name = '{escapedSvcName}'"));
                        var objCollection = objSearcher.Get();
                        var appConfigFilename = "";
                        // Service names are unique, so at most one row is expected; if there were
                        // more, the last one would win.
                        foreach (ManagementObject obj in objCollection)
                        {
                            // PathName is the service's command line; trimming the quotes turns
                            // "C:\svc\app.exe" into C:\svc\app.exe, which becomes
                            // C:\svc\app.exe.config below.
                            var pathName = obj.GetPropertyValue("PathName").ToString();
                            var closingQuote = pathName.StartsWith("\"") ? pathName.IndexOf('"', 1) : -1;
                            appConfigFilename = closingQuote > 0 ? pathName.Substring(1, closingQuote - 1) : pathName.Trim('"');
                        }

                        // Empty means no service matched; the return also skips the break.
                        if (appConfigFilename == "")
                        {
                            MessageBox.Show("Searching configuration file failed.", "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
                            return;
                        }

                        Process.Start("notepad.exe", appConfigFilename + ".config");

                        break;

                    case ActionEnum.StopUpdatefileStart:
                        // Declared outside the inner try so the catch can reach it; it stays null
                        // if the argument count check fails.
                        string errFilename = null;

                        try
                        {
                            // Five arguments are expected: action, service name, source file,
                            // destination file and error file.
                            if (args.Length != 5)
                            {
                                throw new ArgumentException("Communication Service controller not called with 4 parameters for action STOP_UPDATEFILE_START.");
                            }

                            var srcFilename = args[2];
                            var destFilename = args[3];
                            errFilename = args[4];

                            // Local functions
                            Action<ServiceControllerStatus> waitForStatus = (ServiceControllerStatus svcStatus) =>
                            {
                                // A negative elapsed time is treated as the largest duration,
                                // which makes the polling loop end instead of running on.
                                Func<int, int, int> GetTickCountDuration = (int currentTickCount, int startTickCount) =>
                                {
                                    var duration = currentTickCount - startTickCount;
                                    // Overflow
                                    if (duration < 0)
                                    {
                                        return int.MaxValue;
                                    }
                                    return duration;
                                };

                                var startTickCount = Environment.TickCount;
                                // Status is checked at least once, with 100 ms sleeps between
                                // polls, so about 200 polls fit within the timeout.
                                do
                                {
                                    // Don't rely on cached sc.Status. We must call sc.Refresh() to check for updated status of the service.
                                    sc.Refresh();

                                    if (sc.Status == svcStatus)
                                    {
                                        return;
                                    }
                                    Thread.Sleep(100);
                                } while ((POLLING_STOP_TIMEOUT_MS - GetTickCountDuration(Environment.TickCount, startTickCount)) > 0);

                                // This uses the status from the last Refresh, without a new query;
                                // the caller wraps the TimeoutException with its own message.
                                if (sc.Status != svcStatus)
                                {
                                    throw new System.TimeoutException();
                                }

                                return;
                            };

                            // Stop
                            if (CanStop(sc))
                            {
                                sc.Stop();
                            }

                            // Wait for Stopped
                            try
                            {
                                // The file is only replaced once the service reports Stopped; a
                                // timeout here leaves the destination untouched.
                                waitForStatus(ServiceControllerStatus.Stopped);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Failed to detect the Autodownloader service is stopped.", ex);
                            }

                            // Update file
                            try
                            {
                                // File.Move throws if the destination exists, so the old file is
                                // deleted first; if the move then fails, the destination is
                                // already gone.
                                if (File.Exists(destFilename))
                                {
                                    File.Delete(destFilename);
                                }

                                File.Move(srcFilename, destFilename);
                            }
                            catch (Exception ex)
                            {
                                // Only the message of the original exception is kept, and that
                                // message is what ends up in the error file.
                                throw new Exception($"Failed to aply file changes: {ex.Message}");
                            }

                            // Start
                            if (CanStart(sc))
                            {
                                sc.Start();
                            }

                            // Wait for Running
                            try
                            {
                                waitForStatus(ServiceControllerStatus.Running);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception("Failed to detect the Autodownloader service is running after configuration change.", ex);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Write to exit status to file so main app can read it (only when errFilename is successfuly initialized)
                            try
                            {
                                // If errFilename is still null, WriteAllText throws, the exception
                                // is swallowed, and only the exit code reports the failure.
                                File.WriteAllText(errFilename, ex.Message);
                            }
                            catch
                            { }

                            // Set exit code so main app can read it
                            Environment.Exit(-1);
                        }
                        break;

                    // ArgStrToAction already throws for unknown strings, so this only catches enum
                    // members that have no case here.
                    default:
                        throw new ArgumentException($"Communication Service controller called with unknown parameters.");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
            }
        }

        public static string ActionToArgStr(ActionEnum action)
        {
            switch (action)
            {
                case ActionEnum.Start:
                    return ARG_START;

                case ActionEnum.Stop:
                    return ARG_STOP;

                case ActionEnum.OpenAppConfig:
                    return ARG_OPEN_APP_CONFIG;

                case ActionEnum.StopUpdatefileStart:
                    return ARG_STOP_UPDATEFILE_START;

                default:
                    throw new NotImplementedException("Melvitia.CommServiceElevatedController.Controller.ActionToArgStr: Unknown Melvitia.CommServiceElevatedController.Controller.ActionEnum value");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so -Start is rejected.
        /// </summary>
        public static ActionEnum ArgStrToAction(string argStr)
        {
            switch (argStr)
            {
                case ARG_START:
                    return ActionEnum.Start;

                case ARG_STOP:
                    return ActionEnum.Stop;

                case ARG_OPEN_APP_CONFIG:
                    return ActionEnum.OpenAppConfig;

                case ARG_STOP_UPDATEFILE_START:
                    return ActionEnum.StopUpdatefileStart;

                default:
                    throw new ArgumentException("Melvitia.CommServiceElevatedController.Controller.ArgStrToAction: Communication Service controller called with unknown parameters.");
            }
        }

        /// <summary>
        /// Checks for implicit status, doesn't fetch the information about the service from device.
        /// </summary>
        public static bool CanStart(ServiceController sc)
        {
            // Status is queried on its first read and then cached until Refresh, so this can
            // report an old state.
            return sc.Status == ServiceControllerStatus.Stopped;
        }

        /// <summary>
        /// Checks for implicit status, doesn't fetch the information about the service from device.
        /// </summary>
        public static bool CanStop(ServiceController sc)
        {
            // True for Running, Paused, StartPending and the other pending states, and false only
            // when the service is already stopped or stopping.
            return sc.Status != ServiceControllerStatus.Stopped && sc.Status != ServiceControllerStatus.StopPending;
        }

        /// <summary>
        /// The helper is this same assembly, so the launcher starts its own executable with the
        /// action arguments.
        /// </summary>
        public static string GetAssemlyName()
        {
            return Assembly.GetExecutingAssembly().Location;
        }

        /// <summary>
        /// StopUpdatefileStart is rejected because it needs extra arguments and waits for a result;
        /// use DoServiceControllerAction_StopUpdatefileStart for it.
        /// </summary>
        public static void DoServiceControllerAction(ActionEnum action, string svcName)
        {
            var supportedActions = new ActionEnum[] { ActionEnum.Start, ActionEnum.Stop, ActionEnum.OpenAppConfig };
            if (Array.IndexOf(supportedActions, action) == -1)
            {
                throw new ArgumentException($"Argument action value ({action}) not supported by this function.");
            }

            var psInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = true,
                WorkingDirectory = Environment.CurrentDirectory,
                FileName = GetAssemlyName(),
                Arguments = $"{ActionToArgStr(action)} \"{svcName}\""
            };

            // The helper is not awaited and nothing is returned; any error appears only in the
            // helper's message box.
            Process.Start(psInfo);
        }

        public static void DoServiceControllerAction_StopUpdatefileStart(string svcName, string srcFilename, string destFilename, string errOutFilename)
        {
            var psInfo = new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = true,
                WorkingDirectory = Environment.CurrentDirectory,
                FileName = GetAssemlyName(),
                Arguments = $"{ActionToArgStr(ActionEnum.StopUpdatefileStart)} \"{svcName}\" \"{srcFilename}\" \"{destFilename}\" \"{errOutFilename}\"",
                RedirectStandardOutput = false
            };

            var process = Process.Start(psInfo);
            // Blocks until the helper exits, which can take up to the two polling timeouts.
            process.WaitForExit();

            // A nonzero code comes from Environment.Exit(-1) in the helper, so the error file
            // should hold the failure message.
            if (process.ExitCode != 0)
            {
                bool atLeastErrOutputRead = false;
                string errOutput = null;
                try
                {
                    errOutput = File.ReadAllText(errOutFilename);
                    // ReadAllText returns a string whenever it succeeds, so the flag is set
                    // whenever the file could be read.
                    if (errOutput != null)
                    {
                        atLeastErrOutputRead = true;
                    }
                }
                catch
                { }

                if (atLeastErrOutputRead)
                {
                    throw new Exception($"Failed to perform action on controller. Resulted with error code {process.ExitCode}. Error message: {errOutput}");
                }

                // Reached when the error file is missing or unreadable, so only the exit code is
                // reported.
                throw new Exception($"Failed to perform action on controller. Resulted with error code {process.ExitCode}.");
            }
        }
    }
}
