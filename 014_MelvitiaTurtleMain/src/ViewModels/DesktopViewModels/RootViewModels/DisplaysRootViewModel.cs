/*
 * Serves as the root of the online display tree. It opens wizard tabs for creating classic and
 * custom displays, adds named groups, and removes all items after a confirmation dialog. Lookups
 * and persistence walk itemsVM under lockerItemViewModel and recurse into DisplaysGroupViewModel
 * children, so GetDisplays and GetCustomDisplays return flat lists over the whole subtree.
 * SaveOptions clears the DisplayOptions settings list and refills it with one DisplayPoint per
 * saved item, nesting group contents inside GroupDisplayPoint records that
 * DisplaysGroupViewModel.LoadSettings reads back. The derived group class reuses all of this and
 * swaps the home tab.
 */
using Melvitia.Types;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display;
using Melvitia.Display.Models;
using Melvitia.GUICompoment.Wizard;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Melvitia.Configuration.Types;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    /// <summary>
    /// Root viewmodel for display module.
    /// </summary>
    public class DisplaysRootViewModel : RootViewModel
    {
        /// <summary>
        /// Constructor sets home tab as selected and initialize commands.
        /// </summary>
        public DisplaysRootViewModel()
            : base()
        {
            // Derived groups remove this tab again in their own constructor, so it stays only at
            // the root.
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl()){
                HeaderTitle = "Online displays home",
                IsSelected = true
            });
            initCommands();
        }

        #region Commands

        /// <summary>
        /// Command for adding new (classic) display.
        /// </summary>
        public ICommand NewDisplayCommand { get; private set; }

        /// <summary>
        /// Command for adding new custom display.
        /// </summary>
        public ICommand NewCustomDisplayCommand { get; private set; }

        /// <summary>
        /// Command for removing all items.
        /// </summary>
        public ICommand RemoveAllCommand { get; private set; }

		private void initCommands()
		{
			NewDisplayCommand = new RelayCommand(DisplaySettings);
			NewCustomDisplayCommand = new RelayCommand(CustomDisplaySettings);
			RemoveAllCommand = new RelayCommand((o) =>
			{
				
				// Nothing happens unless the user answers Yes.
				if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, "Remove all", "Do you want stop and close all displays and remove groups of this item?") == DialegResultEnum.Yes)
				{
					// Inside a group the command delegates to RemoveGroup, which also detaches the
					// group from its parent; at the root the items are removed but the root itself
					// stays.
					if(this is DisplaysGroupViewModel)
					{
						((this as DisplaysGroupViewModel)).RemoveGroup();
						return;
					}
					
					var customDisplayViewModels = new List<CustomDisplayViewModel>();
					var displayViewModels = new List<DisplayViewModel>();
					var groupViewModels = new List<DisplaysGroupViewModel>();
					// Items are copied to lists under the lock, and the removals run after it is
					// released, in the same order as RemoveGroup: groups, then custom displays,
					// then classic displays.
					lock (lockerItemViewModel)
					{
						foreach (var itemVM in itemsVM)
						{
							if (itemVM is DisplayViewModel) displayViewModels.Add(itemVM as DisplayViewModel);
							else if (itemVM is CustomDisplayViewModel) customDisplayViewModels.Add(itemVM as CustomDisplayViewModel);
							else if (itemVM is DisplaysGroupViewModel) groupViewModels.Add(itemVM as DisplaysGroupViewModel);
						}
					}

					foreach (var groupViewModel in groupViewModels)
						groupViewModel.RemoveGroup();

					foreach (var customDisplayViewModel in customDisplayViewModels)
						customDisplayViewModel.RemoveCustomDisplay();

					foreach (var displayViewModel in displayViewModels)
						displayViewModel.CloseDisplay();
				}
			});
		}

		#endregion

		#region Private methods

		private void DisplaySettings(Object o)
		{
			IsSelected = true;
			// Selecting this node first, then adding a closable, selected wizard tab whose
			// DisplayDetailViewModel is given this node.
			AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.DesktopPage, new WizardView(){DataContext= new DisplayDetailViewModel(this)}){
                HeaderTitle = "Display settings",
                IsSelected = true,
                CanClose = true
            });
		}

		private void CustomDisplaySettings(Object o)
		{
            // Custom displays need a full device licence; without one, an Ok dialog is shown on
            // the selected tab and no wizard opens.
            if (TurtleCwl.Instance.IsFull(DevType.Device) == false)
            {
                SelectedTab.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, "Cannot use this function (licence restriction).", "Program version not allow this function. You can register your program using right licence.");
                return;
            }
			IsSelected = true;
			AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.DesktopPage, new WizardView(){DataContext= new CustomDisplayDetailViewModel(this)}){
                HeaderTitle = "Custom display settings",
                IsSelected = true,
                CanClose = true
            });
		}

		protected override void ConfirmAddGroup(Object o)
		{
			// The new group takes its name from nameOfNewGroup, the node is expanded to show it,
			// and the currently selected tab is closed.
			AddItemVM(new DisplaysGroupViewModel() { Title = nameOfNewGroup });
	        IsExpanded = true;
			RemoveTabItem(SelectedTab);
		}
		#endregion

		#region Public Methods

		public ObservableCollection<DisplayViewModel> GetDisplays()
		{
			var displays = new ObservableCollection<DisplayViewModel>();
			lock (lockerItemViewModel)
			{
				foreach (var itemVM in itemsVM)
				{
					// These are two separate checks rather than else-if. A display is added
					// directly and a group adds its own recursive result, so the list comes out
					// flat and in tree order.
					if (itemVM is DisplayViewModel)
						displays.Add(itemVM as DisplayViewModel);
					if (itemVM is DisplaysGroupViewModel)
						foreach (var display in (itemVM as DisplaysGroupViewModel).GetDisplays())
							displays.Add(display);
				}
			}
			return displays;
		}

		internal List<CustomDisplayViewModel> GetCustomDisplays()
		{
			var customDisplays = new List<CustomDisplayViewModel>();

			lock (lockerItemViewModel)
			{
				foreach (var itemVM in itemsVM)
				{
					if (itemVM is CustomDisplayViewModel)
						customDisplays.Add(itemVM as CustomDisplayViewModel);
					if(itemVM is DisplaysGroupViewModel)
						foreach (var customDisplay in(itemVM as DisplaysGroupViewModel).GetCustomDisplays())
							customDisplays.Add(customDisplay);
				}
			}
			return customDisplays;
		}

		/// <summary>
		/// Recursive worker that appends one point per saved item of this node to aPoints. Each
		/// group receives its own Displays list, so nesting in the tree becomes nesting in the
		/// points.
		/// </summary>
		private void SaveOptions(List<DisplayPoint> aPoints)
		{
			lock (lockerItemViewModel)
			{
				foreach (var itemVM in itemsVM)
				{
					if (itemVM is DisplayViewModel)
					{
						var displayVM = itemVM as DisplayViewModel;

						// Classic displays running in the background are not saved. For the
						// others, the casts expect a DeviceWithDisplayAndRecordsViewModel owner
						// with a CommonDisplaySettingsModel, and each classic point gets exactly
						// one device point.
						if (!(displayVM.OwnerDeviceViewModel as IDisplay).DisplayOnBackground)
						{
							var settingsModel = ((displayVM.OwnerDeviceViewModel as DeviceWithDisplayAndRecordsViewModel).DisplayController.DisplaySettings as CommonDisplaySettingsModel);
							var settingsPoint = new DisplaySettingsPoint() { IsCustom = false };
							var devicePoint = new DeviceDisplayPoint();
							devicePoint.RefreshInterval = settingsModel.DeviceDisplaySettingsModel.Refresh;
							// The serial number is stored as the integer from ToBCDInt, and
							// LoadSettings turns it back into a SerialNumberType through ToString
							// and SetData.
							devicePoint.DeviceSerialNumber = settingsModel.DeviceDisplaySettingsModel.Configuration.SerialNumber.ToBCDInt();
							devicePoint.ChannelNumberList = settingsModel.DeviceDisplaySettingsModel.Channels;
							devicePoint.GraphRange = settingsModel.DeviceDisplaySettingsModel.GraphRange;
							settingsPoint.DeviceDisplayPoint.Add(devicePoint);
							aPoints.Add(settingsPoint);
						}
					}
					if (itemVM is CustomDisplayViewModel)
					{
						var customDisplayVM = itemVM as CustomDisplayViewModel;
						// A custom point keeps its name and one device point per device in the
						// custom settings model, in that model's order.
						var customSettingsPoint = new DisplaySettingsPoint() { IsCustom = true, Name = customDisplayVM.Name };

						foreach (var settingsModel in (customDisplayVM.DisplayController.DisplaySettings as CustomDisplaySettingsModel).Devices)
						{
							var devicePoint = new DeviceDisplayPoint();
							devicePoint.RefreshInterval = settingsModel.Refresh;
							devicePoint.DeviceSerialNumber = settingsModel.Configuration.SerialNumber.ToBCDInt();
							devicePoint.ChannelNumberList = settingsModel.Channels;
							devicePoint.GraphRange = settingsModel.GraphRange;
							customSettingsPoint.DeviceDisplayPoint.Add(devicePoint);
						}
						
						aPoints.Add(customSettingsPoint);
					}
					if (itemVM is DisplaysGroupViewModel)
					{
						var groupPoint = new GroupDisplayPoint();
						// Only the title is stored for a group itself; its items are saved into
						// the point's Displays list by the recursive call.
						groupPoint.Name = (itemVM as DisplaysGroupViewModel).Title;
						(itemVM as DisplaysGroupViewModel).SaveOptions(groupPoint.Displays);
						aPoints.Add(groupPoint);
					}
				}
			}
		}

		public void SaveOptions()
		{
			// Clearing first stops repeated saves from piling up duplicate points; this method
			// changes only the in-memory settings list.
			Properties.Settings.Default.DisplayOptions.Displays.Clear();
			SaveOptions(Properties.Settings.Default.DisplayOptions.Displays);
		}

		#endregion
	}
}
