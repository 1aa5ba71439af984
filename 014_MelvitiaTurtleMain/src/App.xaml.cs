/*
 * The program's start: the licence state, the start licence window (while ShowLicOnStart and nothing is
 * activated), the communication with the service, the saved devices, displays and files; on exit the settings are
 * saved and the communication stopped.
 */
namespace Melvitia.Turtle.Main
{
    using System;
    using System.Linq;
    using System.Windows;
    using Melvitia.Turtle.Main.CommToService;
    using Melvitia.Turtle.Main.Containers;
    using Melvitia.Turtle.Main.Models;
    using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;

    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Logging is on only when the command line contains exactly "/log". It is set before
            // the licence load, whose failure is logged below.
            LoggingCommProgram.IsLogging = e.Args.Contains("/log");
            TurtleConsts.Instance.LoadXMLInitFile();
            try
            {
                // A failed licence load is only logged, and the start goes on.
                TurtleCwl.Instance.LoadActivation();
            }
            catch (Exception exc)
            {
                LoggingCommProgram.SaveTextToFile("Cannot load the licence: " + exc.Message);
            }
            ProgramSettingsContainer.Load();

            // The licence window comes first only when the setting asks for it and no licence is
            // activated. Otherwise the main window opens at once.
            if (Melvitia.Turtle.Main.Properties.Settings.Default.ShowLicOnStart && !TurtleCwl.Instance.IsAnyActivated)
            {
                var licenceWindow = new StartLicenceWindow();
                // The callback shows the main window before it closes the licence window. The
                // application therefore never has zero open windows, which under WPF's default
                // shutdown mode would end it.
                licenceWindow.DataContext = new StartLicenceWindowVM(() => { ShowMainWindow(); licenceWindow.Close(); });
                this.MainWindow = licenceWindow;
                licenceWindow.Show();
            }
            else
                ShowMainWindow();
        }

        private void ShowMainWindow()
        {
            var mainWindow = new MainWindow();
            this.MainWindow = mainWindow;
            mainWindow.Show();

            // The communication starts only once the main window exists, and the saved items are
            // loaded after that.
            CommWithSerManager.Instance.Start();
            LoadOptions();
        }

        /// <summary>The devices, displays and record files of the last run (the displays' and files' groups)</summary>
        private static void LoadOptions()
        {
            ManageDeviceViewModelContainer devices = ManageDeviceViewModelContainer.Instance;
            // Devices are loaded before the display groups, because each group looks up its
            // displays among devices.Devices.
            if (Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions != null)
                devices.Devices.LoadSettings(Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions.Connections);
            if (Melvitia.Turtle.Main.Properties.Settings.Default.DisplayOptions != null)
                foreach (GroupDisplayPoint point in Melvitia.Turtle.Main.Properties.Settings.Default.DisplayOptions.Displays.OfType<GroupDisplayPoint>())
                {
                    var group = new DisplaysGroupViewModel() { Title = point.Name };
                    // The group is added to the displays before its settings are loaded into it.
                    devices.Displays.AddItemVM(group);
                    group.LoadSettings(point.Displays, devices.Devices);
                }
            if (Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions != null)
                foreach (GroupFilePoint point in Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions.Files.OfType<GroupFilePoint>())
                {
                    var group = new FilesGroupViewModel(point.AssociateDeviceSerialNumber, point.DeviceDescription);
                    devices.Files.AddItemVM(group);
                    group.LoadSettings(point.Files);
                }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                // Each options setting is created if it is missing, so none of them is null when
                // the SaveOptions calls and Save run.
                if (Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions == null)
                    Melvitia.Turtle.Main.Properties.Settings.Default.ConnectionOptions = new ConnectionOptions();
                if (Melvitia.Turtle.Main.Properties.Settings.Default.DisplayOptions == null)
                    Melvitia.Turtle.Main.Properties.Settings.Default.DisplayOptions = new DisplayOptions();
                if (Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions == null)
                    Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions = new FileOptions();
                ManageDeviceViewModelContainer.Instance.Devices.SaveOptions();
                ManageDeviceViewModelContainer.Instance.Displays.SaveOptions();
                ManageDeviceViewModelContainer.Instance.Files.SaveOptions();
                Melvitia.Turtle.Main.Properties.Settings.Default.Save();
            }
            finally
            {
                // Runs even when saving throws, so the communication is stopped and the base exit
                // runs in both cases. The exception still propagates afterwards.
                CommWithSerManager.Instance.Stop();
                base.OnExit(e);
            }
        }
    }
}
