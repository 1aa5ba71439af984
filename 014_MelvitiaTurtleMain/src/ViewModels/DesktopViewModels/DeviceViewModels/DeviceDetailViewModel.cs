/*
 * Backs the wizard panel that adds a device, adds one inside a chosen group, or edits an existing
 * device's connection, with the mode picked once in the constructor from the item it receives. The
 * user picks a serial-port, TCP/IP or USB connection. TCP/IP candidates come from an ethernet
 * search through an event handler, and typed IP and port are kept matched to a discovered entry.
 * USB candidates come from a background scan that pings each device. Finish turns the current
 * selection into a DeviceModel through GetDeviceModel, then a background thread builds the device
 * view model on the UI dispatcher, places it in the tree or a group, and closes the wizard tab.
 */
using Melvitia.Types;
using System;
using System.Threading;
using System.Windows;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels
{
    using Melvitia.CommunicationLibrary.DeviceIdentification;
    using Melvitia.CommunicationLibraryCommon.PhysicalLayer;
    using Melvitia.CommunicationLibraryCommon.Protocols;
    using Melvitia.CommService.Common;
    using Melvitia.CommService.Common.OperationThreads.Multilogger;
    using Melvitia.GUICompoment.Wizard;
    using Melvitia.Turtle.Main.CommToService;
    using Melvitia.Turtle.Main.CommToService.Operations;
    using Melvitia.Turtle.Main.Containers;
    using Melvitia.Turtle.Main.Models;
    using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
    using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
    using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
    using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// The base wizard's Next and Back buttons are hidden and CanNext/CanBack report false, so in
    /// practice the panel is completed through Finish only.
    /// </summary>
    internal class DeviceDetailViewModel : WizardViewModel, IDisposable
    {
        /// <summary>
        /// The three page controls are created once, and NextPage and BackPage compare CurrentPage
        /// against them by reference to decide where to go.
        /// </summary>
        private ContentControl deviceTypePage;
        private ContentControl deviceConnectionPage;
        private ContentControl groupPage;

        /// <summary>
        /// Set only in the constructor. DoWork branches on it: New checks for duplicates and may
        /// ping, NewInGroup adds straight to SelectedGroup, and Edit rewires the existing device.
        /// </summary>
        private DeviceDetailStateEnum stateDevice;

        public DeviceDetailViewModel(ItemViewModel itemViewModel)
            : base()
        {
            base.NextButtonIsVisible = false;
            base.BackButtonIsVisible = false;

            // The lock and the list must exist before StartEthernetDetector runs below, because
            // search results are added to this list under this lock.
            this.lockerListOfEthernetDevices = new object();
            this.listOfEthernetDevices = new ObservableCollection<DeviceModel>();
            this.deviceTypePage = new TypePnl();
            // Set through the field, so no notification is raised here; Edit mode later assigns
            // the device's own type through the property.
            this.selectedDeviceType = DevType.Multilogger;
            this.deviceConnectionPage = new ConnectionPnl();
            // Starts on the connection page; the type and group pages are reached only through
            // NextPage and BackPage.
            base.CurrentPage = this.deviceConnectionPage;
            // Gives the serial-port fields a model to bind to in every mode; the Edit branch
            // replaces it with the device's saved port settings.
            if (this.ConnSerialP == null)
            {
                this.ConnSerialP = new SerialPortConnectionModel();
            }
            this.groupPage = new GroupsPnl();
            this.DoFindUSBDevices = false;
            this.DoFindEthernetDevices = false;
            this.initCommands();
            // The ethernet search starts in every mode. Later assignments of TCPIP to
            // SelectedDeviceConnType call RefreshEthernetDevices, which does nothing while this
            // search is still running because DoFindEthernetDevices is then true.
            StartEthernetDetector();
            // A null item, or the devices root when it is not a group, means a brand-new device;
            // the return skips the Edit and group checks below.
            if (itemViewModel == null || itemViewModel is DevicesRootViewModel && !(itemViewModel is IGroupViewModel))
            {
                this.stateDevice = DeviceDetailStateEnum.New;
                this.SelectedDeviceConnType = PhysicalLayerEnum.TCPIP;
                return;
            }
            else if (itemViewModel is DeviceViewModel)
            {
                this.stateDevice = DeviceDetailStateEnum.Edit;
                this.deviceViewModel = itemViewModel as DeviceViewModel;
                // Setting the connection type first starts the matching refresh (USB scan or
                // ethernet search) before the saved connection is loaded into the selection
                // fields.
                this.SelectedDeviceConnType = this.deviceViewModel.ConnType;
                this.SelectedDeviceType = this.deviceViewModel.Type;
                switch (this.deviceViewModel.ConnType)
                {
                    case PhysicalLayerEnum.SerialPort:
                        // The saved ident is cast to a serial-port ident for this connection type,
                        // and its settings are copied into a new model for the form.
                        ConnectionIdentSerialPort identSP = this.deviceViewModel.CommunicationIdent.ConnIdent as ConnectionIdentSerialPort;
                        this.ConnSerialP = new SerialPortConnectionModel { Com = identSP.NameSerialPort, Baudrate = identSP.Baudrate, Databits = identSP.Databits, StopBits = identSP.StopBits, Parity = identSP.Parity };
                        break;
                    case PhysicalLayerEnum.TCPIP:
                        // The setter copies this ident's address and port into IpAddress and Port,
                        // so the typed fields show the current connection.
                        this.ConnTcpIpSelectItem = new DeviceModel(this.deviceViewModel.CommunicationIdent);
                        break;
                    case PhysicalLayerEnum.Ftdid:
                        // Wrapped in a new DeviceModel; the ConnUsbSelectedItem getter later swaps
                        // it for the matching scan entry by vendor id, product id and serial
                        // number.
                        this.ConnUsbSelectedItem = new DeviceModel(this.deviceViewModel.CommunicationIdent);
                        break;
                    default:
                        break;
                }
                var groups = ManageDeviceViewModelContainer.Instance.Devices.GetGroups();
                // Takes the first group whose devices include this one, so the group page opens
                // with that group selected; a device in no group leaves the group choice at its
                // default.
                var group = groups.FirstOrDefault(w => w.GetDevices().Contains(this.deviceViewModel));
                if (group != null)
                {
                    this.SelectedDeviceToGroupType = DeviceToGroupEnum.Select;
                    this.SelectedGroup = group;
                }
            }
            // Opening the wizard from a group pre-selects that group, so DoWork adds the new
            // device directly to it.
            if (itemViewModel is  DevicesGroupViewModel)
            {
                this.stateDevice = DeviceDetailStateEnum.NewInGroup;
                this.SelectedDeviceConnType = PhysicalLayerEnum.TCPIP;
                this.SelectedGroup = itemViewModel as DevicesGroupViewModel;
                this.SelectedDeviceToGroupType = DeviceToGroupEnum.Select;
            }
        }
        #region Property
        
        public DevType SelectedDeviceType
        {
            get { return this.selectedDeviceType; }
            set
            {
                this.selectedDeviceType = value;
                base.OnPropertyChanged("SelectedDeviceType");
            }
        }


        public PhysicalLayerEnum SelectedDeviceConnType
        {
            get { return this.selectedDeviceConnType; }
            set
            {
                // Assigning Ftdid starts a USB scan and TCPIP restarts the ethernet search before
                // the value is stored. There is no equality check, so reassigning the same type
                // refreshes again.
                if (value == PhysicalLayerEnum.Ftdid)
                {
                    this.RefreshUSBDevices();
                } else if (value == PhysicalLayerEnum.TCPIP)
                {
                    this.RefreshEthernetDevices();
                }
                this.selectedDeviceConnType = value;
                base.OnPropertyChanged("SelectedDeviceConnType");
            }
        }

        public ObservableCollection<DeviceModel> ListOfUSBDevices
        {
            get { return this.listOfUSBDevices; }
            set
            {
                this.listOfUSBDevices = value;
                base.OnPropertyChanged("ListOfUSBDevices");
                // An existing selection is kept; otherwise the first scanned device is chosen, or
                // null when the scan found none. This setter is called from the scan thread.
                if (this.ConnUsbSelectedItem == null)
                {
                    this.ConnUsbSelectedItem = this.listOfUSBDevices.FirstOrDefault();
                }
            }
        }

        public DeviceModel ConnUsbSelectedItem
        {
            get
            {
                // Matches the stored selection to the current scan result by vendor id, product id
                // and serial number, casting both idents to ConnectionIdentFtdid2xx. It returns
                // the list's own instance, so a selection built from a saved ident maps to an
                // entry of ListOfUSBDevices; with no match the stored model itself is returned.
                if (this.connUsb != null && this.ListOfUSBDevices != null)
                {
                    foreach (var item in this.ListOfUSBDevices)
                    {
                        if ((this.connUsb.DeviceIdent.ConnIdent as ConnectionIdentFtdid2xx).VendorId == (item.DeviceIdent.ConnIdent as ConnectionIdentFtdid2xx).VendorId &&
                            (this.connUsb.DeviceIdent.ConnIdent as ConnectionIdentFtdid2xx).ProductId == (item.DeviceIdent.ConnIdent as ConnectionIdentFtdid2xx).ProductId &&
                            (this.connUsb.DeviceIdent.ConnIdent as ConnectionIdentFtdid2xx).SerialNumber == (item.DeviceIdent.ConnIdent as ConnectionIdentFtdid2xx).SerialNumber)
                        {
                            return item;
                        }
                    }
                }
                return this.connUsb;
            }
            set
            {
                this.connUsb = value;
                base.OnPropertyChanged("ConnUsbSelectedItem");
            }
        }

        public bool DoFindUSBDevices
        {
            get { return this.doFindUSBDevices; }
            set
            {
                this.doFindUSBDevices = value;
                base.OnPropertyChanged("DoFindUSBDevices");
            }
        }

        /// <summary>
        /// These are the initial values of the TCP/IP fields until a selected discovered device
        /// overwrites them through ConnTcpIpSelectItem.
        /// </summary>
        private string ipAddress = "192.168.1.1";
        private int port = 10001;

        public ObservableCollection<DeviceModel> ListOfEthernetDevices
        {
            get { return this.listOfEthernetDevices; }
        }

        public DeviceModel ConnTcpIpSelectItem
        {
            get { return this.connTcpIpSelectItem; }
            set
            {
                if (this.connTcpIpSelectItem != value)
                {
                    this.connTcpIpSelectItem = value;
                    base.OnPropertyChanged("ConnTcpIpSelectItem");
                    // A null selection leaves ipAddress and port as typed, so GetDeviceModel can
                    // build a connection from them. A non-null one writes the fields directly,
                    // bypassing the IpAddress and Port setters so SetSelectedItem is not
                    // re-entered.
                    if (this.connTcpIpSelectItem != null)
                    {
                        this.ipAddress = (this.connTcpIpSelectItem.DeviceIdent.ConnIdent as ConnectionIdentTCPIP).Address;
                        this.port = (this.connTcpIpSelectItem.DeviceIdent.ConnIdent as ConnectionIdentTCPIP).Port;
                        base.OnPropertyChanged("IpAddress");
                        base.OnPropertyChanged("Port");
                    }
                }
            }
        }
        public int Port
        {
            get { return this.port; }
            set
            {
                if (this.port != value)
                {
                    this.port = value;
                    base.OnPropertyChanged("Port");
                    // Re-matches the typed values against discovered devices after each port
                    // change.
                    this.SetSelectedItem();
                }
            }
        }
        public string IpAddress
        {
            get { return this.ipAddress; }
            set
            {
                if (this.ipAddress != value)
                {
                    this.ipAddress = value;
                    base.OnPropertyChanged("IpAddress");
                    // Re-matches the typed values against discovered devices after each address
                    // change.
                    this.SetSelectedItem();
                }
            }
        }
        private void SetSelectedItem()
        {
            // Searches only when there is no selection, or the typed address or port differs from
            // the selected ident. Example: the selected device uses port 10001 and the user types
            // 10002. If no discovered entry has the current address with port 10002, the selection
            // becomes null and Finish builds a new TCP/IP ident from the typed values.
            if (this.ConnTcpIpSelectItem == null || this.ipAddress != (this.ConnTcpIpSelectItem.DeviceIdent.ConnIdent as ConnectionIdentTCPIP).Address || this.port != (this.ConnTcpIpSelectItem.DeviceIdent.ConnIdent as ConnectionIdentTCPIP).Port)
            {
                DeviceModel devModel = null;
                int i = 0;
                // The same lock is used by the search handler's duplicate check. The loop stops at
                // the first entry matching both address and port.
                lock (this.lockerListOfEthernetDevices)
                {
                    while (devModel == null && i < this.ListOfEthernetDevices.Count)
                    {
                        var conn = this.listOfEthernetDevices[i].DeviceIdent.ConnIdent as ConnectionIdentTCPIP;
                        if (conn.Address == this.ipAddress && this.port == conn.Port)
                        {
                            devModel = this.listOfEthernetDevices[i];
                        }
                        i++;
                    }
                }
                this.ConnTcpIpSelectItem = devModel;
            }
        }


        public bool DoFindEthernetDevices
        {
            get { return this.doFindEthernetDevices; }
            set
            {
                this.doFindEthernetDevices = value;
                base.OnPropertyChanged("DoFindEthernetDevices");
            }
        }


        public SerialPortConnectionModel ConnSerialP
        {
            get { return this.connSerialP; }
            set
            {
                this.connSerialP = value;
                base.OnPropertyChanged("ConnSerialP");
            }
        }


        public ObservableCollection<DevicesGroupViewModel> GroupItems
        {
            get
            {
                // Builds a fresh copy of the container's groups on each read, so
                // IsEnabledGroupItems and VisibilityGroupItems each copy it again. No change
                // notification is raised for it, so container changes show only when the view
                // reads it again.
                ObservableCollection<DevicesGroupViewModel> grItems = new ObservableCollection<DevicesGroupViewModel>();
                foreach (DevicesGroupViewModel item in ManageDeviceViewModelContainer.Instance.GroupItemsInDevices)
                {
                    grItems.Add(item);
                }
                return grItems;
            }
        }

        public string GroupName
        {
            get { return this.groupName; }
            set
            {
                this.groupName = value;
                base.OnPropertyChanged("GroupName");
            }
        }

        public DeviceToGroupEnum SelectedDeviceToGroupType
        {
            get { return this.selectedDeviceToGroupType; }
            set
            {
                this.selectedDeviceToGroupType = value;
                base.OnPropertyChanged("SelectedDeviceToGroupType");
            }
        }

        public DevicesGroupViewModel SelectedGroup
        {
            get { return this.selectedGroup; }
            set
            {
                this.selectedGroup = value;
                base.OnPropertyChanged("SelectedGroup");
            }
        }
        public bool IsEnabledGroupItems
        {
            get { return (this.GroupItems.Count() > 0); }
        }

        public Visibility VisibilityGroupItems
        {
            get
            {
                // Hides the group selector when no group exists: 0 groups gives Collapsed, and 1
                // or more gives Visible.
                if (this.GroupItems.Count() < 1)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        #endregion

        #region ViewModelBase
        public override bool CanNext
        {
            get { return false; }
        }

        public override bool CanBack
        {
            get { return false; }
        }

        public override bool CanFinish
        {
            get
            {
                // Blocks Finish only for USB with no device selected, since GetDeviceModel returns
                // that selection directly. Serial and TCP/IP always allow it because
                // GetDeviceModel can build an ident from the form fields.
                if (this.SelectedDeviceConnType == Melvitia.CommunicationLibraryCommon.PhysicalLayer.PhysicalLayerEnum.Ftdid && this.ConnUsbSelectedItem == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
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
            get { return "Finish"; }
        }
        #endregion

        /// <summary>
        /// Title of panel that user can choose device connection type (USB, COM, Tcp/Ip)
        /// </summary>
        public string TitleConn
        {
            get { return "Connection by:"; }
        }




        #region Commands
        public ICommand RefreshUSBDevicesCommand { get; private set; }
        public ICommand RefreshEthernetDevicesCommand { get; private set; }

        /// <summary>
        /// Only an execute action is passed to each RelayCommand. The refresh methods themselves
        /// skip starting a second search while one is running.
        /// </summary>
        private void initCommands()
        {
            this.RefreshUSBDevicesCommand = new RelayCommand((o) =>
            {
                this.RefreshUSBDevices();
            });
            this.RefreshEthernetDevicesCommand = new RelayCommand((o) =>
            {
                this.RefreshEthernetDevices();
            });
        }
        #endregion


        public override void BackPage()
        {
            // Back from the connection page goes to the type page; from any other page it returns
            // to the connection page.
            if (base.CurrentPage == this.deviceConnectionPage)
            {
                base.CurrentPage = this.deviceTypePage;
            }
            else
            {
                base.CurrentPage = this.deviceConnectionPage;
            }
        }

        public override void NextPage()
        {
            // Next from the connection page goes to the group page; from any other page it returns
            // to the connection page.
            if (base.CurrentPage == this.deviceConnectionPage)
            {
                base.CurrentPage = this.groupPage;
            }
            else
            {
                base.CurrentPage = this.deviceConnectionPage;
            }
        }

        public override void Finish()
        {
            // The model is built here for the licence check; DoWork builds it again from the same
            // selection on its own thread.
            DeviceModel deviceModel = this.GetDeviceModel();
            // Shows the dialog and adds nothing when TurtleCwl.IsFull returns false for this
            // device type and the container's CheckIsSameDeviceIdent returns true.
            if (!TurtleCwl.Instance.IsFull(deviceModel.DeviceIdent.DevType) &&
                ManageDeviceViewModelContainer.Instance.CheckIsSameDeviceIdent(deviceModel.DeviceIdent.DevType))
            {
                TabItemViewModel pnlTab = DesktopViewModelContainer.Instance.SelectedItemViewModel.SelectedTab;
                pnlTab.Dialog = new DialogViewModels.DesktopDialogViewModel(DialogViewModels.DialogModeEnum.Ok, "Cannot add device (licence restriction).", "Program version not allow add more than one device of the same type. You can register your program using right licence.");
                return;
            }

            // The work runs on a background thread while it may ping the device; DoWork marshals
            // view-model creation back to the dispatcher.
            Thread thread = new Thread(DoWork) { IsBackground = true, Name = "AddDeviceFinishThread" };
            thread.Start();
        }
        private void DoWork(object obj)
        {
            var desktop = DesktopViewModelContainer.Instance.SelectedItemViewModel;
            {
                // The waiting panel stays until the final RemoveWaitingPnl; the duplicate branch
                // removes it itself before returning early.
                desktop.SetWaitingPnl(DesktopItemTypeEnum.AddDevice, "Finishing ...");
                DeviceModel deviceModel = this.GetDeviceModel();

                switch (this.stateDevice)
                {
                    case DeviceDetailStateEnum.New:
                        DeviceViewModel deviceVM;
                        // CheckIsNewConnection returns false when the connection is already in
                        // use, putting the device that uses it in deviceVM. The new device is
                        // refused only when both serial numbers are equal.
                        if (ManageDeviceViewModelContainer.Instance.CheckIsNewConnection(deviceModel.DeviceIdent.ConnIdent, out deviceVM) == false)
                        {
                            if (deviceModel.DeviceSN == deviceVM.SerialNumber)
                            {
                                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Your device was detected in the list.") { Description = "Your device was detected in the list. Cannot be added." });
                                deviceVM.IsSelected = true;

                                desktop.RemoveWaitingPnl();
                                ManageDeviceViewModelContainer.Instance.Devices.RemoveTabItem(ManageDeviceViewModelContainer.Instance.Devices.GetDesktopByType(DesktopItemTypeEnum.AddDevice));
                                return;
                            }
                        }

                        // Dispatcher.Invoke runs the creation on the UI thread and blocks this
                        // thread until the view model exists.
                        Application.Current.Dispatcher.Invoke(new Action(() => { this.deviceViewModel = this.GetNewDeviceVM(deviceModel); }));

                        // A model without a serial number (a typed IP or a serial port) is pinged
                        // now. Its result is read only if the operation reports done, with no
                        // error or cancel, after Start returns; otherwise the description and
                        // serial number stay unset.
                        if (deviceModel.DeviceSN == null)
                        {
                            PingOperation pingOp = new PingOperation(this.deviceViewModel);
                            pingOp.Start();

                            if (pingOp.IsDone && !pingOp.IsError && !pingOp.IsCancel)
                            {
                                MultiloggerPingResponseData responseData = pingOp.ResultData as MultiloggerPingResponseData;
                                deviceModel.Description = responseData.DeviceDescription;
                                deviceModel.DeviceSN = responseData.SerialNumber;
                            }
                        }

                        // None adds to the root device list and Select adds to SelectedGroup. New
                        // creates a group titled with GroupName, adds it to the root, then places
                        // the device in it.
                        switch (this.SelectedDeviceToGroupType)
                        {
                            case DeviceToGroupEnum.None:
                                ManageDeviceViewModelContainer.Instance.AddDevice(this.deviceViewModel, ManageDeviceViewModelContainer.Instance.Devices);
                                break;
                            case DeviceToGroupEnum.Select:
                                ManageDeviceViewModelContainer.Instance.AddDevice(this.deviceViewModel, this.SelectedGroup);
                                break;
                            case DeviceToGroupEnum.New:
                                DevicesGroupViewModel newGroup = null;
                                // Only the group view model is created on the UI thread; adding it
                                // to the tree and adding the device happen on this thread.
                                Application.Current.Dispatcher.Invoke(new Action(() => { newGroup = new DevicesGroupViewModel() { Title = this.groupName }; }));
                                ManageDeviceViewModelContainer.Instance.Devices.AddItemVM(newGroup);
                                ManageDeviceViewModelContainer.Instance.AddDevice(this.deviceViewModel, newGroup);
                                break;
                            default:
                                break;
                        }
                        // the serial number the ping found (a device already listed under it takes this connection instead)
                        this.deviceViewModel.SerialNumber = deviceModel.DeviceSN;
                        // Closes the root devices item's AddDevice tab once the device is placed.
                        ManageDeviceViewModelContainer.Instance.Devices.RemoveTabItem(ManageDeviceViewModelContainer.Instance.Devices.GetDesktopByType(DesktopItemTypeEnum.AddDevice));
                        break;
                    case DeviceDetailStateEnum.NewInGroup:
                        // Adds without the duplicate-connection check or ping used for New, then
                        // closes the AddDevice tab on the group the wizard was opened from.
                        Application.Current.Dispatcher.Invoke(new Action(() => { this.deviceViewModel = this.GetNewDeviceVM(deviceModel); }));
                        ManageDeviceViewModelContainer.Instance.AddDevice(this.deviceViewModel, this.SelectedGroup);
                        this.SelectedGroup.RemoveTabItem(this.SelectedGroup.GetDesktopByType(DesktopItemTypeEnum.AddDevice));
                        break;
                    case DeviceDetailStateEnum.Edit:
                        // When no listed device uses the edited connection, the device takes the
                        // new ident, is marked disconnected and re-reads its state. Otherwise the
                        // device already using that connection is selected, and the edited device
                        // keeps its old ident.
                        if (ManageDeviceViewModelContainer.Instance.CheckIsNewConnection(deviceModel.DeviceIdent.ConnIdent, out deviceVM))
                        {
                            this.deviceViewModel.CommunicationIdent = deviceModel.DeviceIdent;
                            this.deviceViewModel.IsConnect = false;
                            this.deviceViewModel.GetDeviceState();
                            this.deviceViewModel.IsSelected = true;
                        }
                        else
                        {
                            deviceVM.IsSelected = true;
                        }
                        // The edit tab closes in both cases.
                        this.deviceViewModel.RemoveTabItem(this.deviceViewModel.GetDesktopByType(DesktopItemTypeEnum.EditDevice));

                        break;
                    default:
                        break;
                }
            }
            // Reached by every branch except the early duplicate return, which removes the panel
            // itself.
            desktop.RemoveWaitingPnl();
        }

        /// <summary>
        /// Cancels this AddDevice
        /// </summary>
        public void Cancel()
        {
            // Detaches only from the ethernet search.
            StopEthernetDetector();
        }

        private DeviceModel GetDeviceModel()
        {
            DeviceModel deviceModel = null;
            // Serial port always builds a new MultiLoggerIdent from the form. TCP/IP returns the
            // selected discovered entry itself, with its description and serial number, or else
            // builds an ident from IpAddress and Port. USB returns the scanned entry, and any
            // other type gives null.
            switch (this.SelectedDeviceConnType)
            {
                case PhysicalLayerEnum.SerialPort:
                    MultiLoggerIdent loggerSerialPortIdent = new MultiLoggerIdent();

                    ConnectionIdentSerialPort serialPortConn = new ConnectionIdentSerialPort { NameSerialPort = this.ConnSerialP.Com, Address = this.ConnSerialP.Address, Baudrate = this.ConnSerialP.Baudrate, Databits = this.ConnSerialP.Databits, StopBits = this.ConnSerialP.StopBits, Parity = this.ConnSerialP.Parity };
                    loggerSerialPortIdent.ConnIdent = serialPortConn;
                    deviceModel = new DeviceModel(loggerSerialPortIdent);
                    break;
                case PhysicalLayerEnum.TCPIP:
                    if (this.ConnTcpIpSelectItem != null)
                    {
                        deviceModel = this.ConnTcpIpSelectItem;
                    }
                    else
                    {
                        MultiLoggerIdent loggerTcpIpIdent = new MultiLoggerIdent();
                        ConnectionIdentTCPIP tcpipConn = new ConnectionIdentTCPIP { Address = this.IpAddress, Port = this.Port };
                        loggerTcpIpIdent.ConnIdent = tcpipConn;
                        deviceModel = new DeviceModel(loggerTcpIpIdent);
                    }
                    break;
                case PhysicalLayerEnum.Ftdid:
                    deviceModel = this.ConnUsbSelectedItem;
                    break;
                default:
                    break;
            }
            return deviceModel;
        }

        /// <summary>
        /// Gets new device view model of the selected type for the given device model.
        /// </summary>
        /// <param name="deviceModel"></param>
        /// <returns></returns>
        private DeviceViewModel GetNewDeviceVM(DeviceModel deviceModel)
        {
            DeviceViewModel deviceVM = null;
            // Only Multilogger yields a view model; MultilogerV2 and any other type return null. A
            // serial number of 0 is treated like a missing one and is not copied.
            switch (this.SelectedDeviceType)
            {
                case DevType.Multilogger:
                    deviceVM = new MultiLoggerViewModel(deviceModel.DeviceIdent);
                    if (deviceModel.DeviceSN != null && deviceModel.DeviceSN != 0)
                    {
                        deviceVM.SerialNumber = deviceModel.DeviceSN;
                    }
                    break;
                case DevType.MultilogerV2:
                    break;
                default:
                    break;
            }
            return deviceVM;
        }

        /// <summary>
        /// Refreshes the usb devices to be added.
        /// </summary>
        public void RefreshUSBDevices()
        {
            // The thread lists USB idents from the service client and keeps only types flagged in
            // SupportedDevices. It pings each through a temporary UnknownDeviceViewModel and keeps
            // only devices whose ping finished without error or cancel, taking their description
            // and serial number.
            Thread thread = new Thread(() =>
            {
                this.DoFindUSBDevices = true;
                try
                {
                    List<DeviceIdent> usbDevList = CommSerClientSingleton.Client.GetUSBDevices();
                    ObservableCollection<DeviceModel> usbDevModelList = new ObservableCollection<DeviceModel>();
                    foreach (DeviceIdent item in usbDevList)
                    {
                        DeviceModel devModel = new DeviceModel(item);
                        if (TurtleConsts.Instance.SupportedDevices.HasFlag(devModel.DeviceIdent.DevType))
                        {
                            PingOperation ping = new PingOperation(new UnknownDeviceViewModel(devModel.DeviceIdent));
                            ping.Start();
                            if (ping.IsDone && !ping.IsError && !ping.IsCancel)
                            {
                                MultiloggerPingResponseData responseData = ping.ResultData as MultiloggerPingResponseData;
                                devModel.Description = responseData.DeviceDescription;
                                devModel.DeviceSN = responseData.SerialNumber;
                                usbDevModelList.Add(devModel);
                            }
                            
                        }
                    }

                    // Assigning a new collection, rather than filling the bound one, raises
                    // ListOfUSBDevices and lets the setter pick the first device when nothing is
                    // selected.
                    this.ListOfUSBDevices = usbDevModelList;
                }
                catch (Exception)
                {
                }
                // Any exception from the scan is swallowed, leaving the list as it was cleared
                // before the start. The flag is reset either way so a later refresh can begin.
                this.DoFindUSBDevices = false;
            });
            // A new scan starts only when none is running, and the old list is cleared in place
            // first so the view empties before results arrive.
            if (this.DoFindUSBDevices == false)
            {
                if (this.ListOfUSBDevices != null)
                {
                    this.ListOfUSBDevices.Clear();
                }
                thread.Start();
            }
        }

        private void RefreshEthernetDevices()
        {
            this.StartEthernetDetector();
        }

        private void StartEthernetDetector()
        {
            // Restarts only when no search is running. Old results are cleared; with no Detector
            // available, nothing starts and the flag stays false.
            if (this.DoFindEthernetDevices == false)
            {
                this.ListOfEthernetDevices.Clear();
                if (CommSerClientSingleton.Detector != null)
                {
                    this.DoFindEthernetDevices = true;
                    CommSerClientSingleton.Detector.StartEthernetSearcher(false);
                    // The handler stays attached until StopEthernetDetector runs, either on the
                    // last result or from Cancel.
                    CommSerClientSingleton.Detector.EthernetSearchResultArived += this.Detector_EthernetSearchResultArived;
                }
            }
        }

        private void StopEthernetDetector()
        {
            // Runs on the last result and again from Cancel or Dispose. The flag is cleared even
            // without a Detector, so a later refresh can try again.
            if (CommSerClientSingleton.Detector != null)
            {
                CommSerClientSingleton.Detector.EthernetSearchResultArived -= this.Detector_EthernetSearchResultArived;
            }
            this.DoFindEthernetDevices = false;
        }

        void Detector_EthernetSearchResultArived(object sender, EthernetSearchResultEventArgs e)
        {
            foreach (XPortInterfaceDataTypes.FindDeviceItem item in e.DeviceItemList)
            {
                // Only ethernet-enabled items whose TypeId equals 32768 become candidates; the
                // rest of the batch is skipped.
                if (item.EthernetEnabled && item.TypeId == 32768)
                {
                    MultiLoggerIdent ethIdent = new MultiLoggerIdent();
                    ConnectionIdentTCPIP connIdent = new ConnectionIdentTCPIP { Address = item.IPAddress.ToString() };
                    // Without a reported port, the ident keeps whatever Port a new
                    // ConnectionIdentTCPIP starts with.
                    if (item.Port != null)
                    {
                        connIdent.Port = (int)item.Port.Value;
                    }
                    ethIdent.ConnIdent = connIdent;
                    DeviceModel dev = new DeviceModel(ethIdent);
                    dev.Description = item.Description;
                    dev.DeviceSN = (int)item.SerialNumber;
                    dev.EthernetEnabled = item.EthernetEnabled;

                    lock (this.lockerListOfEthernetDevices)
                    {
                        // An entry is added only when no listed device has the same address and
                        // port, so repeated results are not duplicated. The add runs on the UI
                        // dispatcher because the collection is bound to the view.
                        if (this.ListOfEthernetDevices.FirstOrDefault(d => (d.DeviceIdent.ConnIdent as ConnectionIdentTCPIP).Address.ToString() == item.IPAddress.ToString()
                            && (d.DeviceIdent.ConnIdent as ConnectionIdentTCPIP).Port == connIdent.Port) == null)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() => 
                            { 
                                this.ListOfEthernetDevices.Add(dev); 
                                // item.Port may be empty; comparing an empty port with the int
                                // Port is false, so such an item is not selected here.
                                if (item.IPAddress.ToString() == this.IpAddress && item.Port == this.Port)
                                {
                                    this.ConnTcpIpSelectItem = dev;
                                }
                            }));
                        }
                    }
                    // Editing selects only the entry that matches the connection being edited.
                    // Adding selects the first discovered device when nothing is selected yet,
                    // which also overwrites IpAddress and Port. Example: in New mode with no
                    // selection, the first result reported on port 10001 becomes the selection and
                    // Port shows 10001.
                    if (this.stateDevice == DeviceDetailStateEnum.Edit)
                    {
                        if (item.IPAddress.ToString() == this.IpAddress && item.Port == this.Port)
                        {
                            this.ConnTcpIpSelectItem = dev;
                        }
                    }
                    else
                    {
                        if (this.ConnTcpIpSelectItem == null)
                        {
                            this.ConnTcpIpSelectItem = dev;
                        }
                    }
                }
            }
            // The search ends when the detector flags the last batch, and dropping the
            // subscription lets RefreshEthernetDevices start a new search.
            if (e.IsLastResult)
            {
                this.StopEthernetDetector();
            }
        }

        private SerialPortConnectionModel connSerialP;

        /// <summary>
        /// Holds the device being edited in Edit mode; in New and NewInGroup, DoWork sets it to the
        /// view model it creates.
        /// </summary>
        private DeviceViewModel deviceViewModel;

        private DevicesGroupViewModel selectedGroup;

        private string groupName = "group name";
        private DevType selectedDeviceType;
        private PhysicalLayerEnum selectedDeviceConnType;
        private ObservableCollection<DeviceModel> listOfUSBDevices;
        private DeviceModel connUsb;
        /// <summary>
        /// Guards listOfEthernetDevices between the search handler and SetSelectedItem.
        /// </summary>
        private object lockerListOfEthernetDevices;
        private ObservableCollection<DeviceModel> listOfEthernetDevices;
        private DeviceModel connTcpIpSelectItem;
        private bool doFindEthernetDevices;
        private bool doFindUSBDevices;
        private DeviceToGroupEnum selectedDeviceToGroupType;

        public void Dispose()
        {
            // Dispose only runs Cancel, detaching from the shared detector.
            this.Cancel();
        }
    }
}
