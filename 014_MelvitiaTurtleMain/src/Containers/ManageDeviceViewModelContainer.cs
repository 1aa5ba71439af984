using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.CommToService;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Types;

namespace Melvitia.Turtle.Main.Containers
{
	/// <summary>
	/// The program's three trees (devices, online displays, record files) and the device list kept in them.
	/// </summary>
	internal class ManageDeviceViewModelContainer
	{
		private static ManageDeviceViewModelContainer instance;
		private static readonly object locker = new object();

		public static ManageDeviceViewModelContainer Instance
		{
			get
			{
				lock (locker)
				{
					if (instance == null)
					{
						instance = new ManageDeviceViewModelContainer();
						instance.Init();
					}
				}
				return instance;
			}
		}

		private ManageDeviceViewModelContainer()
		{
		}

		private void Init()
		{
			Devices = new DevicesRootViewModel { Title = "Devices" };
			Displays = new DisplaysRootViewModel { Title = "Online displays" };
			Files = new FilesRootViewModel { Title = "Files" };
			Roots = new ObservableCollection<RootViewModel> { Devices, Displays, Files };
		}

		public DevicesRootViewModel Devices { get; private set; }

		public DisplaysRootViewModel Displays { get; private set; }

		public FilesRootViewModel Files { get; private set; }

		/// <summary>The trees in the order the desktop shows them</summary>
		public ObservableCollection<RootViewModel> Roots { get; private set; }

		/// <summary>Groups of the devices tree</summary>
		public List<DevicesGroupViewModel> GroupItemsInDevices
		{
			get { return Devices.GetGroups(); }
		}

		/// <summary>
		/// True when no device in the list has the serial number of <paramref name="vm"/>; otherwise that device.
		/// </summary>
		public bool CheckIsNewSN(DeviceViewModel vm, out DeviceViewModel existing)
		{
			existing = Devices.GetDevices().FirstOrDefault(d => d != vm && d.SerialNumber != null && d.SerialNumber == vm.SerialNumber);
			return existing == null;
		}

		/// <summary>
		/// True when no device in the list uses the connection; otherwise that device.
		/// </summary>
		public bool CheckIsNewConnection(ConnectionIdent connIdent, out DeviceViewModel existing)
		{
			existing = Devices.GetDevices().FirstOrDefault(d => d.CommunicationIdent != null && d.CommunicationIdent.ConnIdent.EqualsIntf(connIdent));
			return existing == null;
		}

		/// <summary>True when a device of the type is already in the list</summary>
		public bool CheckIsSameDeviceIdent(DevType devType)
		{
			return Devices.GetDevices().Any(d => d.Type == devType);
		}

		/// <summary>Adds a device into a group of the devices tree (into the root when none is given), licences it and reads its state</summary>
		public void AddDevice(DeviceViewModel vm, RootViewModel parent)
		{
			(parent ?? Devices).AddItemVM(vm);
			vm.SetLicence();
			vm.GetDeviceState();
		}

		public void RemoveDevice(DeviceViewModel vm)
		{
			CommWithSerManager.Instance.StopOperationsByDevice(vm);
			Devices.RemoveViewModel(vm);
		}

		/// <summary>Removes a tab from the item that holds it</summary>
		public void RemoveTabItem(TabItemViewModel tab)
		{
			if (tab != null && tab.OwnerItemVM != null)
				tab.OwnerItemVM.RemoveTabItem(tab);
		}

		/// <summary>The selected item of one tree is the only selected item: the others are unselected</summary>
		public void SelectionChangeItemViewModel(ItemViewModel item)
		{
			foreach (RootViewModel root in Roots)
				Unselect(root, item);
		}

		private static void Unselect(ItemViewModel node, ItemViewModel except)
		{
			if (node != except && node.IsSelected)
				node.IsSelected = false;
			var root = node as RootViewModel;
			if (root != null && root.BindItemsVM != null)
				foreach (ItemViewModel child in root.BindItemsVM.ToList())
					Unselect(child, except);
		}

		/// <summary>Shows the notify centre on the desktop</summary>
		public void ShowNotifyCentrum()
		{
			DesktopViewModelContainer.Instance.IsNotifyCentrumVisible = true;
		}
	}
}
