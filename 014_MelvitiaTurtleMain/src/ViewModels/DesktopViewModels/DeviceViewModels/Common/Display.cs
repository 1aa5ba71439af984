/*
 * Holds one device's display state and drives its lifecycle. StartDisplay gets a display view
 * model from the owner through IDisplay and adds it under the displays root. It then wraps the
 * view model's Display desktop in a tab on the device and starts a display process, which is
 * started again after the device reconnects. Background mode hides the tab and view model instead
 * of removing them. Removal goes through the owner's RemoveTabItem, which calls RemoveDisplayItem
 * to either keep a custom display in the background or dispose everything. Dispose detaches the
 * reconnect handler, stops the process and removes the tab.
 */
using System;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using System.Collections.ObjectModel;
using System.Windows;
using Melvitia.Turtle.Main.Models;
using Melvitia.Display;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>
    /// Represent part of device about display.
    /// </summary>
    public class Display : IDisposable
    {
        /// <summary>
        /// The owner is also cast to DeviceViewModel throughout, so it must be one.
        /// </summary>
        private IDisplay deviceViewModel;

        private ForeignTabItemViewModel displayDesktop;
        private bool displayOnBackground;
        private bool isCustomDisplay;
        private ObservableCollection<ChannelDisplayModel> channelsSettings;
        private bool newDisplay;

        public IDisplayProcess DisplayProcess { get; set; }
        public DisplayController DisplayController { get; set; }

        /// <summary>
        /// Return desktop of device's display.
        /// </summary>
        public ForeignTabItemViewModel DisplayDesktop
        {
            get { return displayDesktop; }
        }

        /// <summary>
        /// Return if device has display.
        /// </summary>
        public bool IsDisplay
        {
            get
            {
                // True only while the display tab exists: set in StartDisplay and cleared in
                // RemoveDisplayItem.
                return displayDesktop != null;
            }
        }

        /// <summary>
        /// Return or set if display is on background
        /// </summary>
        public bool DisplayOnBackground
        {
            get
            {
                return displayOnBackground;
            }
            set
            {
                // True hides both the view model and the tab, then switches the owner, reached
                // through the display view model, to its Home tab. False shows them again. Either
                // change needs displayDesktop to be set.
                if (displayOnBackground != value)
                {
                    displayOnBackground = value;
                    if (displayOnBackground)
                    {
                        displayDesktop.BaseOnDeviceViewModel.Visible = Visibility.Collapsed;
                        displayDesktop.Visible = Visibility.Collapsed;
                        ((displayDesktop.BaseOnDeviceViewModel as DisplayViewModel).OwnerDeviceViewModel as DeviceViewModel).ShowTab(
                            DesktopItemTypeEnum.Home);
                    }
                    else
                    {
                        displayDesktop.BaseOnDeviceViewModel.Visible = Visibility.Visible;
                        displayDesktop.Visible = Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Return or set display channels color settings.
        /// User can change visibility color etc..
        /// </summary>
        public ObservableCollection<ChannelDisplayModel> ChannelsSettings
        {
            get
            {
                return channelsSettings;
            }
            set
            {
                channelsSettings = value;
            }
        }

        /// <summary>
        /// When user set color remotely, display draw back ground and front ground
        /// independently each other.
        /// </summary>
        public bool IsCustomDisplay
        {
            get
            {
                return isCustomDisplay;
            }
            set
            {
                // Raises no notification; the owning view model raises it and copies the value to
                // the channel models.
                if (isCustomDisplay != value)
                {
                    isCustomDisplay = value;
                }
            }
        }

        /// <summary>
        /// This flag indicates that the desktop were created and was none choose all display channels (user
        /// can see message by which user choose channels which wind have display);
        /// </summary>
        public bool NewDisplay
        {
            get
            {
                return newDisplay;
            }
            set
            {
                newDisplay = value;
            }
        }

        public Display(IDisplay deviceViewModel)
        {
            this.deviceViewModel = deviceViewModel;
        }

        /// <summary>
        /// Remove display desktop.
        /// It is public command.
        /// </summary>
        public void RemoveDisplay()
        {
            // Writes the field rather than the property, so no visibility change or Home switch
            // happens here. If a custom display still exists, RemoveDisplayItem then sets the
            // property to true, which hides the tab because the field was just cleared.
            displayOnBackground = false;
            (deviceViewModel as DeviceViewModel).RemoveTabItem(DisplayDesktop);
        }

        /// <summary>
        /// Remove display desktop.
        /// It just disable display event and remove desktop controll of display.
        /// </summary>
        internal bool RemoveDisplayItem()
        {
            bool isRemoved = false;
            // A custom display keeps running in the background, and false tells the owner not to
            // remove the tab.
            if (DisplayProcess != null && DisplayProcess.ExistCustom)
            {
                DisplayOnBackground = true;
                isRemoved = false;
            }
            else
            {
                // The view model is detached from its parent root before the tab wrapping it is
                // disposed.
                if (displayDesktop != null && displayDesktop.BaseOnDeviceViewModel.Parent != null)
                {
                    (displayDesktop.BaseOnDeviceViewModel.Parent as RootViewModel).RemoveViewModel((displayDesktop.BaseOnDeviceViewModel as DisplayViewModel));
                }
                if (displayDesktop != null)
                {
                    displayDesktop.Dispose();
                    displayDesktop = null;
                }
                // Also disposes the controller and drops the channel settings, so they are rebuilt
                // for the next display.
                StopDisplay();
                isRemoved = true;
            }
            return isRemoved;
        }

        internal void StartDisplay(bool isBackground, DisplaysRootViewModel parentItem)
        {
            if (!IsDisplay)
            {
                // An existing controller is kept; one is requested from the owner only when none
                // is set.
                if (DisplayController == null)
                {
                    DisplayController = deviceViewModel.GetDisplayController();
                }

                // The data process starts before the tab is created, and the reconnect handler
                // restarts it after a lost connection.
                InitializationDisplayProcess();
                (deviceViewModel as DeviceViewModel).ReconnectEvent += deviceViewModel_Reconnect;

                parentItem.IsExpanded = true;

                DisplayViewModel displayViewModel = (deviceViewModel.GetDisplayViewModel());
                parentItem.AddItemVM(displayViewModel);

                displayDesktop =
                    new ForeignTabItemViewModel(displayViewModel, displayViewModel.GetDesktopByType(DesktopItemTypeEnum.Display));
                // For a background start the tab is left unselected, and the setter below hides
                // it; displayDesktop is assigned first so that setter can reach it.
                displayDesktop.IsSelected = !isBackground;
                DisplayOnBackground = isBackground;
                (deviceViewModel as DeviceViewModel).AddTabItem(displayDesktop);
            }
            else
            {
                // An existing display can only be brought forward; a background request for a
                // visible display is ignored.
                if (DisplayOnBackground && !isBackground)
                {
                    DisplayOnBackground = isBackground;
                }
            }
        }

        private void deviceViewModel_Reconnect(object sender, EventArgs e)
        {
            // Runs only while a display exists; InitializationDisplayProcess replaces the process
            // only when there is none or it is stopping.
            if (IsDisplay)
            {
                InitializationDisplayProcess();
            }
        }

        /// <summary>
        /// Start to wait for display data from device.
        /// </summary>
        protected void InitializationDisplayProcess()
        {
            // The old process's stopped handler is removed first so its stop cannot mark the
            // device disconnected after the new process starts. The process supplied by the owner
            // must also be a Process.
            if (DisplayProcess == null || (DisplayProcess as Process).IsStopping)
            {
                if (DisplayProcess != null)
                {
                    (DisplayProcess as Process).StoppedEvent -=
                        new Process.ProccesStoppedEventHandler(displayProcess_Stopped);
                }
                DisplayProcess = deviceViewModel.GetSpecificDisplayProcess();
                (DisplayProcess as Process).StoppedEvent +=
                    new Process.ProccesStoppedEventHandler(displayProcess_Stopped);
                (DisplayProcess as Process).Start();
            }
        }

        /// <summary>
        /// Command was stopped ... find why.
        /// </summary>
        /// <param name="sender">Object who call this event.</param>
        /// <param name="e">Eventargs contains reason why was command stopped.</param>
        void displayProcess_Stopped(object sender, ProccesStoppedEventArg e)
        {
            // Only stops caused by errors are handled. In configuration edit mode, just the
            // Display panel gets a message and the connection state is kept. Otherwise the
            // configuration and display desktops show a waiting panel and the device is marked
            // disconnected.
            if (e.StoppedByError)
            {
                if ((deviceViewModel as DeviceViewModel).Configuration != null && (deviceViewModel as DeviceViewModel).Configuration.MainViewModel.IsEditMode)
                {
                    (deviceViewModel as DeviceViewModel).SetWaitingPnl(DesktopItemTypeEnum.Display, "You are in configure edit mode. Cannot download needed data for display.");

                    return;
                }

                ((DeviceViewModel)deviceViewModel).SetWaitingPnl(
                    GetGroupOfDesktopItemType.ConfigurationAndDisplayTypes(), "Lost connection. Trying connect..");
                (deviceViewModel as DeviceViewModel).IsConnect = false;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// The reconnect handler is detached first so no restart happens during teardown.
        /// deviceViewModel is cleared last because RemoveDisplay still needs it.
        /// </summary>
        public void Dispose()
        {
            (deviceViewModel as DeviceViewModel).ReconnectEvent -= deviceViewModel_Reconnect;
            StopDisplay();
            RemoveDisplay();
            deviceViewModel = null;
        }

        private void StopDisplay()
        {
            // The stopped handler is removed before Stop so this deliberate stop is not reported
            // as a lost connection.
            if (DisplayProcess != null)
            {
                (DisplayProcess as Process).StoppedEvent -=
                    new Process.ProccesStoppedEventHandler(displayProcess_Stopped);
                (DisplayProcess as Process).Stop();
                DisplayProcess = null;
            }

            if (DisplayController != null)
            {
                DisplayController.Dispose();
            }
            DisplayController = null;
            // Clearing this makes the owner's ChannelsSettings getter ask the subclass to build
            // new settings on the next read.
            channelsSettings = null;
        }
        #endregion
    }
}
