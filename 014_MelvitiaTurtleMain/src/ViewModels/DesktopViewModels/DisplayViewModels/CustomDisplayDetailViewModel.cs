/*
 * Runs a wizard in which the user picks channels across all display-capable devices, then builds
 * one combined custom display from those channels. The constructor clears every device's and
 * channel's custom flag, opens on the channel page and hides the back and next buttons. CanFinish
 * polls the channels' IsCustomDisplay flags through IsSomeChannelSelected. Finish collects the
 * flagged channel numbers of each connected display device into a CustomDisplaySettingsModel and
 * wraps it in a DisplayController and a CustomDisplayViewModel. It then adds that view model to
 * the parent root and removes the parent's selected tab.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Melvitia.GUICompoment.Wizard;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Display;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels
{
    class CustomDisplayDetailViewModel : WizardViewModel, IDisposable
    {
        ContentControl settingsPage;
        ContentControl selectChannelsPage;
        DisplaysRootViewModel parent;


        /// <summary>
        /// Next is offered only on the settings page and leads to the channel page. Because the
        /// wizard opens on the channel page and hides the next button, this path is reached only
        /// after BackPage.
        /// </summary>
        public override bool CanNext
        {
            get { return CurrentPage == settingsPage; }
        }

        public override bool CanBack
        {
            get { return false; }
        }

        /// <summary>
        /// Finishing needs the channel page and at least one flagged channel on any device. For
        /// example, with two devices whose channels are all unflagged, this stays false.
        /// </summary>
        public override bool CanFinish
        {
            get { return CurrentPage == selectChannelsPage && IsSomeChannelSelected(); }
        }

        public override string NextTitle
        {
            get { return "Next"; }
        }

        public override string BackTitle
        {
            get { return "Back"; }
        }

        public override string FinishTitle
        {
            get { return "Start displays"; }
        }

        /// <summary>
        /// Exposes the device tree's item collection so the channel page can bind to the devices.
        /// </summary>
        public ObservableCollection<ItemViewModel> DevicesRoot
        {
            get { return ManageDeviceViewModelContainer.Instance.Devices.BindItemsVM; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public CustomDisplayDetailViewModel(DisplaysRootViewModel parent)
        {
            this.parent = parent;

            // Default name, which Finish copies to the created custom display.
            Name = "new custom display";

            settingsPage = new Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails.CustomDisplaySettingsPnl();
            selectChannelsPage = new Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails.SelectChannelsPnl();

            // The wizard starts directly on channel selection; the settings page is reached only
            // through BackPage.
            CurrentPage = selectChannelsPage;

            IDisplay display;

            // Clears custom flags at device and channel level so that the selection starts empty
            // and CanFinish is false at first. Devices whose ChannelsSettings is null are skipped.
            foreach (DeviceViewModel deviceViewModel in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplay))
            {
                display = deviceViewModel as IDisplay;
                display.IsCustomDisplay = false;
                if (display.ChannelsSettings != null)
                {
                    foreach (var channelsSettingsWhereCustomIsTrue in display.ChannelsSettings.Where(w=>w.IsCustomDisplay))
                    {
                        channelsSettingsWhereCustomIsTrue.IsCustomDisplay = false;
                    }
                }
            }

            // Only the finish button stays visible, so the settings page has no visible way in.
            BackButtonIsVisible = false;
            NextButtonIsVisible = false;
        }

        public override void BackPage()
        {
            CurrentPage = settingsPage;
        }

        public override void NextPage()
        {
            CurrentPage = selectChannelsPage;
        }

        /// <summary>
        /// Builds one device entry per connected display device, whether or not that device is
        /// currently displayed, then hands the filled settings to a new CustomDisplayViewModel.
        /// </summary>
        public override void Finish()
        {
            bool isExistDisplaySettings = false;
            IDisplay display;
            CustomDisplaySettingsModel customDisplaySettings = new CustomDisplaySettingsModel();

            // The controller receives the settings object while it is still empty; the loop below
            // fills that same object before the view model is created.
            DisplayController displayController = new DisplayController(System.Windows.Application.Current.Dispatcher, customDisplaySettings, true);

            // Disconnected devices get no entry, even if they have flagged channels.
            foreach(DeviceViewModel deviceViewModel in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplay && w.IsConnect)) //device can dont be displayed but can has saved settings of channels 
            {
                display = deviceViewModel as IDisplay;
                if (display.IsDisplay)
                {
                    DisplaySettingsModel displaySettings = display.DisplayController.DisplaySettings;

                    // A device with a null serial number is looked up under 0.
                    DeviceDisplaySettingsModel deviceDisplaySettings = displaySettings.GetDeviceDisplaySettingsModel(deviceViewModel.SerialNumber ?? 0);

                    if (deviceDisplaySettings != null)
                    {
                        // Keeps the device's own refresh and graph range and passes only the
                        // flagged channel numbers. For example, if channels 1 and 3 are flagged,
                        // the list is [1, 3].
                        customDisplaySettings.AddDeviceCustomDisplaySettingsModel(new DeviceDisplaySettingsModel(deviceDisplaySettings.Refresh,
                                                                                                     deviceDisplaySettings.GraphRange,
                                                                                                     deviceViewModel.DeviceInfoData,
                                                                                                     display.ChannelsSettings.Where(w => w.IsCustomDisplay).Select(s=>s.ChannelNo).ToList()));
                        isExistDisplaySettings = true;
                    }
                }

                // Reached when the device is not displayed or has no settings for its serial. It
                // then gets the program-wide default refresh and range, so each connected display
                // device ends up with exactly one entry.
                if (!isExistDisplaySettings) //musi se uloz
                {
                    customDisplaySettings.AddDeviceCustomDisplaySettingsModel(new DeviceDisplaySettingsModel(ProgramSettingsContainer.ProgramSettings.Display.DefaultRefreshInterval,
                                                                                                 ProgramSettingsContainer.ProgramSettings.Display.DefaultGraphRange,
                                                                                                 deviceViewModel.DeviceInfoData,
                                                                                                 display.ChannelsSettings.Where(w => w.IsCustomDisplay).Select(s => s.ChannelNo).ToList()));
                }
                // Reset so that the next device's choice does not inherit this one's.
                isExistDisplaySettings = false;
                
            }

            // IsSelected makes the new display the active item once it is added.
            CustomDisplayViewModel customDisplayViewModel = new CustomDisplayViewModel(displayController, ManageDeviceViewModelContainer.Instance.Devices) { Name = Name, IsSelected = true };

            parent.AddItemVM(customDisplayViewModel);

            // Removes whichever of the parent's tabs is selected at this moment.
            parent.RemoveTabItem(parent.SelectedTab);
        }

        /// <summary>
        /// Stops scanning a device's channels at the first flagged one. Later devices are still
        /// visited, but once the result is true it stays true.
        /// </summary>
        private bool IsSomeChannelSelected()
        {
            bool value = false;
            IDisplay displayViewModel;

            foreach (var deviceViewModel in ManageDeviceViewModelContainer.Instance.Devices.GetDevices().Where(w => w is IDisplay))
            {
                displayViewModel = deviceViewModel as IDisplay;
                
                if (displayViewModel.ChannelsSettings != null)
                {
                    for (int i = 0; i < displayViewModel.ChannelsSettings.Count && value == false; i++)
                        value = value || displayViewModel.ChannelsSettings[i].IsCustomDisplay;
                }
            }

            return value;
        }

        /// <summary>
        /// Only releases the parent; the channel flags set during the wizard remain on the devices.
        /// </summary>
        public void Dispose()
        {
            parent = null;
        }
    }
}
