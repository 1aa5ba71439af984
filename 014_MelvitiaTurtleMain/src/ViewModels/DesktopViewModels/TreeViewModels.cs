/*
 * Declares the group and device-capability interfaces and the devices tree root. The root puts a
 * home tab on itself and opens the program settings and the add-device wizard as closable tabs. To
 * list devices and groups, or to write them into connection points for the user settings, it walks
 * its items and recurses into nested groups. LoadSettings rebuilds the tree from those points. A
 * group is itself a devices root that swaps the home tab for its own.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;
using Melvitia.Display;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.CommunicationLibrary.DeviceIdentification;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>A group of a tree</summary>
    public interface IGroupViewModel
    {
        string Title { get; set; }
    }

}

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    /// <summary>A device with an online display (as DeviceWithDisplayAndRecordsViewModel implements it)</summary>
    public interface IDisplay
    {
        Display DisplayPart { get; }
        IDisplayProcess DisplayProcess { get; set; }
        Melvitia.Display.DisplayController DisplayController { get; set; }
        bool IsDisplay { get; }
        bool DisplayOnBackground { get; set; }
        bool IsCustomDisplay { get; set; }
        ForeignTabItemViewModel DisplayDesktop { get; }
        bool NewDisplay { get; set; }
        ObservableCollection<ChannelDisplayModel> ChannelsSettings { get; set; }
        void RemoveDisplay();
        void StartDisplay(bool isBackground, Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels.DisplaysRootViewModel parentItem);
        void InitSettingsDisplayModel();
        IDisplayProcess GetSpecificDisplayProcess();
        Melvitia.Display.DisplayController GetDisplayController();
        Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.DisplayViewModel GetDisplayViewModel();
        void CustomDisplayNeedSettingsChannels();
    }

    /// <summary>A device whose records are downloaded into files</summary>
    public interface IRecords
    {
        void CloseFile(Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.FileViewModel fileViewModel);
        void StartDownloadRecords();
        void EraseRecords();
        Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.FileViewModel GetFileViewModel(string fileName);
    }
}

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>Root of the devices tree</summary>
    public class DevicesRootViewModel : RootViewModel
    {
        public DevicesRootViewModel()
        {
            // The home tab is added and selected in the constructor, so DevicesGroupViewModel,
            // which derives from this class, gets it too and has to replace it.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl())
            {
                HeaderTitle = "Devices home",
                IsSelected = true
            });
            AddDeviceCommand = new RelayCommand(AddDevice);
            ProgramSettingsCommand = new RelayCommand(o => ShowProgramSettings());
        }

        public System.Windows.Input.ICommand AddDeviceCommand { get; private set; }

        public System.Windows.Input.ICommand ProgramSettingsCommand { get; private set; }

        /// <summary>The program settings screen in a tab of the root (its settings are saved by its Apply)</summary>
        private void ShowProgramSettings()
        {
            // The root is selected first. If a program settings tab already exists it is brought
            // forward, so a second one is never added.
            IsSelected = true;
            if (GetDesktopByType(DesktopItemTypeEnum.DesktopPage) != null)
            {
                ShowTab(DesktopItemTypeEnum.DesktopPage);
                return;
            }
            // Each new tab builds a fresh MainViewModel, which copies the current settings. Edits
            // that were not applied are gone once that tab is closed and opened again.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.DesktopPage,
                                                  new Views.DesktopViews.HomeViews.ProgramSettingsViews.MainView() { DataContext = new ProgramSettingsViewModels.MainViewModel() })
            {
                HeaderTitle = "Program settings",
                IsSelected = true,
                CanClose = true
            });
        }

        /// <summary>The add-device wizard in a tab of the root or the group (DeviceDetailViewModel New / NewInGroup)</summary>
        private void AddDevice(object o)
        {
            // No existing wizard tab is looked for here, so each call adds another AddDevice tab.
            // This root or group is passed to DeviceDetailViewModel.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.AddDevice,
                                                  new Melvitia.GUICompoment.Wizard.WizardView() { DataContext = new DeviceDetailViewModel(this) })
            {
                HeaderTitle = "Add Device",
                IsSelected = true,
                CanClose = true
            });

            IsSelected = true;
        }

        /// <summary>Every device of the tree, groups included</summary>
        public List<DeviceViewModel> GetDevices()
        {
            var devices = new List<DeviceViewModel>();
            // The lock is held for the whole walk, including the recursive calls into nested
            // groups.
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel itemVM in itemsVM)
                {
                    // Items that are neither devices nor groups are skipped. Example: a root with
                    // device A and group G holding B and C returns A, B, C in tree order.
                    if (itemVM is DeviceViewModel)
                        devices.Add(itemVM as DeviceViewModel);
                    if (itemVM is DevicesGroupViewModel)
                        devices.AddRange((itemVM as DevicesGroupViewModel).GetDevices());
                }
            }
            return devices;
        }

        /// <summary>Every group of the tree</summary>
        public List<DevicesGroupViewModel> GetGroups()
        {
            var groups = new List<DevicesGroupViewModel>();
            lock (lockerItemViewModel)
            {
                foreach (DevicesGroupViewModel group in itemsVM.OfType<DevicesGroupViewModel>())
                {
                    groups.Add(group);
                    // Groups are listed depth-first, with each group before the groups inside it.
                    groups.AddRange(group.GetGroups());
                }
            }
            return groups;
        }

        /// <summary>The devices and groups of this root into the saved list</summary>
        protected void SaveOptions(List<ConnectionPoint> points)
        {
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel itemVM in itemsVM)
                {
                    var device = itemVM as DeviceViewModel;
                    if (device != null)
                    {
                        // A device for which FromIdent returns null is left out of the saved list.
                        ConnectionPoint point = ConnectionPoint.FromIdent(device.CommunicationIdent, device.Desc);
                        if (point != null)
                            points.Add(point);
                    }
                    var group = itemVM as DevicesGroupViewModel;
                    if (group != null)
                    {
                        // A group becomes a GroupConnectionPoint named by its title and is filled
                        // by recursion, so the saved list keeps the tree's nesting.
                        var groupPoint = new GroupConnectionPoint() { Name = group.Title };
                        group.SaveOptions(groupPoint.Connections);
                        points.Add(groupPoint);
                    }
                }
            }
        }

        /// <summary>The device list into the user settings (ConnectionOptions)</summary>
        public void SaveOptions()
        {
            // The list is cleared first so that saving twice does not duplicate entries. This
            // method does not itself call Save on the settings.
            Properties.Settings.Default.ConnectionOptions.Connections.Clear();
            SaveOptions(Properties.Settings.Default.ConnectionOptions.Connections);
        }

        /// <summary>The saved devices and groups into this root</summary>
        public void LoadSettings(List<ConnectionPoint> points)
        {
            foreach (ConnectionPoint point in points)
            {
                var groupPoint = point as GroupConnectionPoint;
                if (groupPoint != null)
                {
                    var group = new DevicesGroupViewModel() { Title = groupPoint.Name };
                    AddItemVM(group);
                    // The group's own points are loaded by recursion into the group, so nested
                    // devices and groups get it as their parent.
                    group.LoadSettings(groupPoint.Connections);
                    continue;
                }
                DeviceIdent ident = point.ToIdent();
                // A point that gives no DeviceIdent is skipped without notice. Every other saved
                // device is recreated as a MultiLoggerViewModel.
                if (ident == null)
                    continue;
                var device = new DeviceViewModels.MultiLoggers.MultiLoggerViewModel(ident);
                // A null or empty saved description keeps the Desc the constructor set.
                if (!string.IsNullOrEmpty(point.DeviceDesc))
                    device.Desc = point.DeviceDesc;
                // The device is added through the shared container rather than AddItemVM, with
                // this root or group as its parent.
                ManageDeviceViewModelContainer.Instance.AddDevice(device, this);
            }
        }

        protected override void ConfirmAddGroup(object o)
        {
            // After the group is added, the tree is expanded and the tab selected at that moment
            // is removed.
            AddItemVM(new DevicesGroupViewModel() { Title = nameOfNewGroup });
            IsExpanded = true;
            RemoveTabItem(SelectedTab);
        }
    }
}

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    /// <summary>A group of the devices tree</summary>
    public class DevicesGroupViewModel : RootViewModels.DevicesRootViewModel, IGroupViewModel
    {
        public DevicesGroupViewModel()
        {
            // The base constructor already added the devices home tab. It is removed and replaced
            // here, so a group keeps a single Home tab.
            RemoveTabItem(GetDesktopByType(DesktopItemTypeEnum.Home));
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new GroupHomePnl())
            {
                HeaderTitle = "Group home",
                IsSelected = true
            });
        }
    }
}
