/*
 * Shows a custom display that merges live data from several devices into one DisplayController.
 * The constructor matches each device entry of the controller's CustomDisplaySettingsModel to an
 * installed device by BCD-converted serial number. It starts display on matched devices that are
 * not displaying yet and subscribes to their data events, whose data is forwarded to the shared
 * controller. Dispose reverses this: it unsubscribes, removes background displays whose process
 * reports no custom display, then disposes the controller and the base. Commands remove the item
 * from its root or open a settings tab.
 */
using System;
using System.Linq;
using Melvitia.Display;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    public class CustomDisplayViewModel : ItemViewModel
    {
        private DisplayController displayController;

        public DisplayController DisplayController
        {
            get { return displayController; }
            set { displayController = value; }
        }

        private String name;

        public String Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
       

        /// <summary>
        /// The controller's DisplaySettings must be a CustomDisplaySettingsModel; otherwise the
        /// cast yields null and enumerating Devices throws.
        /// </summary>
        public CustomDisplayViewModel( DisplayController displayController, DevicesRootViewModel devices)
        {
            this.displayController = displayController;

            DeviceViewModel deviceViewModel;
            IDisplay displayDevice;

            foreach (var deviceDisplaySettings in (displayController.DisplaySettings as CustomDisplaySettingsModel).Devices) //available displays
            {
                // Entries whose serial matches no installed device are skipped silently.
                deviceViewModel = devices.GetDevices().FirstOrDefault(device => device.SerialNumber == deviceDisplaySettings.Configuration.SerialNumber.ToBCDInt()); //maybe device is not instaled!

                if (deviceViewModel != null) 
                {
                    if ((deviceViewModel ) is IDisplay) // is display?
                    {
                        displayDevice = (deviceViewModel as IDisplay);

                        if (!displayDevice.IsDisplay) //not displayes => we will "display" it 
                        {
                            // Starts display with true and the container's Displays root.
                            // LogoutEventNewDisplayData later removes a device's display if it
                            // runs on background and its process reports no custom display.
                            displayDevice.StartDisplay(true, ManageDeviceViewModelContainer.Instance.Displays);
                        }

                        // Subscribes on every matched display device, whether it was already
                        // displaying or was just started. The matching removal in
                        // LogoutEventNewDisplayData is needed, or the device's process keeps this
                        // view model reachable and keeps feeding it.
                        displayDevice.DisplayProcess.NewDisplayDataEvent += DisplayProcess_NewDisplayData;
                    }
                }
            }

            // Adds a home tab, then a General tab showing the controller's view, which is
            // selected.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new CustomDisplayHomePnl()) { HeaderTitle = "Custom online display home" });

            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Display, DisplayController.View) { HeaderTitle = "General", IsSelected = true });

            initCommands();
        }

        #region Commands
        public System.Windows.Input.ICommand RemoveCommand { get; private set; }

        public System.Windows.Input.ICommand EditSettingsCommand { get; private set; }

        private void initCommands()
        {
            this.RemoveCommand = new RelayCommand((o) =>
                {
                    this.RemoveCustomDisplay();
                });

            this.EditSettingsCommand = new RelayCommand((o) =>
                {
                    this.EditSettings();
                });
        }
        #endregion Commands

        /// <summary>
        /// Funnels every subscribed device's samples into the single shared controller, tagged with
        /// that device's configuration. The args must be DisplayProccesEventArgs; any other type
        /// makes arg null.
        /// </summary>
        public void DisplayProcess_NewDisplayData(object sender, EventArgs e)
        {
            DisplayProccesEventArgs arg = e as DisplayProccesEventArgs;

            displayController.NewDisplayData(arg.Configuration, arg.CurrentMeasuredData.data);
        }
       

        #region RemoveCustomDisplay
        /// <summary>
        /// Does nothing unless the parent is a RootViewModel. RemoveViewModel then disposes this
        /// instance, which unsubscribes the handlers and disposes the controller.
        /// </summary>
        public void RemoveCustomDisplay()
        {
            if (this.Parent is RootViewModel)
            {
                (this.Parent as RootViewModel).RemoveViewModel(this);
            }
        }
        #endregion RemoveCustomDisplay

        /// <summary>
        /// Each call adds a new closable settings tab and selects it.
        /// </summary>
        private void EditSettings()
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.DisplaySettings,
                                                    new Main.Views.DesktopViews.DisplayViews.DisplayDetails.CustomDisplaySettingsPnl())
            {
                HeaderTitle = "Settings",
                IsSelected = true,
                CanClose = true
            });
        }

        /// <summary>
        /// Repeats the constructor's serial-number matching so that exactly the devices subscribed
        /// there are unsubscribed.
        /// </summary>
        private void LogoutEventNewDisplayData()
        {
            DeviceViewModel deviceViewModel;
            IDisplay displayDevice;

            foreach (var deviceDisplaySettings in (displayController.DisplaySettings as CustomDisplaySettingsModel).Devices) //available displays
            {
                deviceViewModel = ManageDeviceViewModelContainer.Instance.Devices.GetDevices().FirstOrDefault(device => device.SerialNumber == deviceDisplaySettings.Configuration.SerialNumber.ToBCDInt()); //maybe device is not instaled!

                if (deviceViewModel != null) //podle seriove cisla nalezeno nejake zarizeni
                {
                    if ((deviceViewModel) is IDisplay) // is display?
                    {
                        displayDevice = (deviceViewModel as IDisplay);
                        // Devices whose DisplayProcess is null are neither unsubscribed nor
                        // removed.
                        if (displayDevice.DisplayProcess != null)
                        {
                             displayDevice.DisplayProcess.NewDisplayDataEvent -= DisplayProcess_NewDisplayData;
                             // The removal check runs after this handler has been unsubscribed.
                             if (displayDevice.DisplayOnBackground && !displayDevice.DisplayProcess.ExistCustom)//displayes on background and no have custom display
                             {
                                 displayDevice.RemoveDisplay();
                             }
                        }

                      
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes before disposing the controller so that no new data is forwarded to a
        /// disposed controller.
        /// </summary>
        public override void Dispose()
        {
            LogoutEventNewDisplayData();
            displayController.Dispose();
            base.Dispose();
        }
    }
}
