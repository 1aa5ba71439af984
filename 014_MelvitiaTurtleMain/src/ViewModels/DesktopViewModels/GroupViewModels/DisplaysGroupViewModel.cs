/*
 * Groups display items under a named node in the display tree and replaces the inherited home tab
 * with a fixed group home tab. RemoveGroup empties the group depth-first, removing nested groups,
 * then custom displays, then classic displays, and then detaches the group from a RootViewModel
 * parent. LoadSettings rebuilds a subtree from saved DisplayPoint records in the shape the base
 * class SaveOptions writes. Group points become nested groups that load recursively, custom points
 * become new CustomDisplayViewModel items, and classic points restart the display on a matching
 * device taken from the given device root.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melvitia.Configuration.Types;
using Melvitia.Display;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    internal class DisplaysGroupViewModel : DisplaysRootViewModel, IGroupViewModel
    {
        #region Constructor

        public DisplaysGroupViewModel()
            : base()
        {
            // The base constructor has already added an "Online displays home" tab, so it is
            // swapped here for a group home tab that cannot be closed.
            RemoveTabItem(GetDesktopByType(DesktopItemTypeEnum.Home));
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl()){
                HeaderTitle = "Group home", 
                CanClose = false, 
                IsSelected = true
            });
			// Runs RemoveGroup directly, with no confirmation dialog, unlike RemoveAllCommand in
			// the base class.
			RemoveGroupCommand = new RelayCommand((o) => RemoveGroup());
        }

        #endregion

        #region Commands

        /// <summary>
		/// Command for removing group.
		/// </summary>
		public ICommand RemoveGroupCommand { get; private set; }

		#endregion

		#region Public Methods

        /// <summary>
        /// Removes all items in group.
        /// </summary>
        public void RemoveGroup()
        {
            // Children are sorted into three snapshot lists under the lock, and the removal calls
            // below run after the lock is released, so itemsVM is neither enumerated nor locked
            // while those calls act on the children.
            var customDisplayViewModels = new List<CustomDisplayViewModel>();
            var groupViewModels = new List<DisplaysGroupViewModel>();
            var displayViewModels = new List<DisplayViewModel>();

            lock (lockerItemViewModel)
            {
                foreach (var itemVM in itemsVM)
                {
                    // An item that matches none of the three types is left untouched.
                    if (itemVM is DisplaysGroupViewModel)
                        groupViewModels.Add(itemVM as DisplaysGroupViewModel);
					else if (itemVM is DisplayViewModel)
                        displayViewModels.Add(itemVM as DisplayViewModel);
					else if (itemVM is CustomDisplayViewModel)
						customDisplayViewModels.Add(itemVM as CustomDisplayViewModel);
                }
            }

            // Nested groups go first and recurse, so the whole subtree is emptied bottom-up before
            // this group detaches.
            foreach (var groupViewModel in groupViewModels)
                groupViewModel.RemoveGroup();

            foreach (var customDisplayViewModel in customDisplayViewModels)
                customDisplayViewModel.RemoveCustomDisplay();

            foreach (var displayViewModel in displayViewModels)
                displayViewModel.CloseDisplay();

            // The group detaches only when its parent is a RootViewModel; with any other parent,
            // or none, the emptied group stays in place.
            if (Parent is RootViewModel)
                (Parent as RootViewModel).RemoveViewModel(this);
        }

        public void LoadSettings(List<DisplayPoint> aPoints, DevicesRootViewModel aDevices)
        {
			//Sort points
			aPoints.Sort((DisplayPoint x, DisplayPoint y) =>
			{
				if(x is DisplaySettingsPoint && !(x as DisplaySettingsPoint).IsCustom)
				{
					if (y is DisplaySettingsPoint && !(y as DisplaySettingsPoint).IsCustom) return 0;
					if (y is DisplaySettingsPoint || y is GroupDisplayPoint) return -1;
				}
				if (x is DisplaySettingsPoint && y is GroupDisplayPoint) return -1;
				if (x is GroupDisplayPoint)
				{
					if (y is DisplaySettingsPoint || (y is DisplaySettingsPoint && !(y as DisplaySettingsPoint).IsCustom)) return 1;
				}
				if (x is DisplaySettingsPoint && y is DisplaySettingsPoint && !(y as DisplaySettingsPoint).IsCustom) return 1;
				return 0;
			});

            foreach (var point in aPoints)
            {
                if (point is GroupDisplayPoint)
                {
                    var groupPoint = point as GroupDisplayPoint;
                    // The nested group is added to this one before its own points load, so its
                    // children load into a group that is already in the tree.
                    var groupVM = new DisplaysGroupViewModel() { Title = groupPoint.Name };
                    AddItemVM(groupVM);
                    groupVM.LoadSettings(groupPoint.Displays, aDevices);
                }
                else if (point is DisplaySettingsPoint)
                {
                    var displayPoint = point as DisplaySettingsPoint;

                    if (displayPoint.IsCustom)
                    {
                        // One DeviceDisplaySettingsModel is built per saved device point. Each
                        // serial number is rebuilt from its stored integer through its string
                        // form, and the configuration carries only that serial number.
                        var settingsModel = new CustomDisplaySettingsModel();
                        foreach (var devicePoint in displayPoint.DeviceDisplayPoint)
                        {
                            var serialNumber = new SerialNumberType();
                            serialNumber.SetData(devicePoint.DeviceSerialNumber.ToString());

                            var refreshInterval = devicePoint.RefreshInterval;
                            var graphRange = devicePoint.GraphRange;

                            var tmpConf = new ConfigurationMultiLogger() { SerialNumber = serialNumber };
                            var deviceDisplaySettings = new DeviceDisplaySettingsModel(refreshInterval, graphRange, tmpConf, devicePoint.ChannelNumberList);
                            settingsModel.AddDeviceCustomDisplaySettingsModel(deviceDisplaySettings);
                        }

                        // The custom controller gets a true flag, whereas classic displays below
                        // pass the device's IsFullLicence. The view model takes its device list
                        // from the shared container, not from aDevices.
                        var displayController = new DisplayController(Application.Current.Dispatcher, settingsModel, true);

                        var viewModel = new CustomDisplayViewModel(displayController, ManageDeviceViewModelContainer.Instance.Devices) { Name = displayPoint.Name };
                        AddItemVM(viewModel);
                    }
                    else
                    {
                        // A classic display uses only its first device point, and a point with
                        // none is skipped without error.
                        var devicePoints = displayPoint.DeviceDisplayPoint.FirstOrDefault();

                        if (devicePoints != null)
                        {
                            var deviceViewModels = aDevices.GetDevices();
                            var deviceViewModel = deviceViewModels.FirstOrDefault(dev => dev.SerialNumber == devicePoints.DeviceSerialNumber);

                            // If no device in aDevices has that serial number, or the device does
                            // not implement IDisplay, the saved display is dropped silently.
                            if (deviceViewModel != null && deviceViewModel is IDisplay)
                            {
                                var serialNumber = new SerialNumberType();
                                serialNumber.SetData(devicePoints.DeviceSerialNumber.ToString());

                                // The controller is attached to the device before StartDisplay,
                                // and StartDisplay receives this group as its second argument.
                                var subLogger = new DisplayController(Application.Current.Dispatcher,
                                    new CommonDisplaySettingsModel(devicePoints.RefreshInterval, devicePoints.GraphRange, new ConfigurationMultiLogger() { SerialNumber = serialNumber }),
                                    deviceViewModel.IsFullLicence);

                                (deviceViewModel as IDisplay).DisplayController = subLogger;
                                (deviceViewModel as IDisplay).StartDisplay(false, this);
                            }
                        }
                    }
                }
            }
        }

		#endregion
	}
}
