/*
 * Keeps a group of opened files tied to one device serial number inside the files tree, and can
 * nest further groups of its own. The constructor sets the title from the subfolder-naming
 * setting, links the group to a matching device from the device container, and swaps the inherited
 * home tab for a group home tab. It then follows that device's rename event to keep the
 * description current. Adding items is capped by closing a file once the group grows large, and
 * opening a path that is already open selects it instead. RemoveGroup and LoadSettings walk the
 * nested groups recursively, and Dispose drops the device event subscription.
 */
using System.Collections.Generic;
using System.Linq;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels
{
    class FilesGroupViewModel : FilesRootViewModel, IGroupViewModel
    {
        /// <summary>
        /// Null when no device with the group's serial number existed at construction time. Setting
        /// the property directly does not subscribe to rename events; AssociateWithDeviceViewModel
        /// does.
        /// </summary>
        private DeviceViewModel associateDeviceViewModel;

        public int AssociateDeviceSerialNumber
        {
            get { return associateDeviceSerialNumber; }
            private set { associateDeviceSerialNumber = value; OnPropertyChanged("AssociateDeviceSerialNumber");}
        }
        private int associateDeviceSerialNumber;

        public DeviceViewModel AssociateDeviceViewModel
        {
            get { return associateDeviceViewModel; }
            set { associateDeviceViewModel = value; }
        }

        public string DeviceDescription
        {
            get { return deviceDescription; }
            // Only retitles the group when the naming setting is by description; under naming by
            // serial number the title stays as the serial number.
            set 
            { 
                deviceDescription = value;
                if (ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.description)
                    this.Title = this.deviceDescription;
            }
        }
        private string deviceDescription;


        public FilesGroupViewModel(int associateDeviceSerialNumber, string  deviceDescription)
            : base()
        {
            this.AssociateDeviceSerialNumber = associateDeviceSerialNumber;
            this.DeviceDescription = deviceDescription;
            // The DeviceDescription setter above may already have set the title, but this branch
            // settles it for every setting value, with anything other than serialnumber falling
            // back to the description.
            if (ProgramSettingsContainer.ProgramSettings.SubFolderNamedBy == SubFolderNamedByEnum.serialnumber)
                this.Title = this.AssociateDeviceSerialNumber.ToString();
            else
                this.Title = this.DeviceDescription;
            // FirstOrDefault returns null when no device has this serial number, and
            // AssociateWithDeviceViewModel then leaves the group unlinked.
            DeviceViewModel dvm = ManageDeviceViewModelContainer.Instance.Devices.GetDevices().FirstOrDefault(device => device.SerialNumber == this.AssociateDeviceSerialNumber);
            this.AssociateWithDeviceViewModel(dvm);
            this.RemoveGroupCommand = new RelayCommand((o) => this.RemoveGroup());
            // The base constructor has already added its own closable home tab, which is removed
            // here so the group shows its own home panel, which cannot be closed.
            this.RemoveTabItem(this.GetDesktopByType(DesktopItemTypeEnum.Home));
            this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new GroupHomePnl())
            {
                HeaderTitle = "Files group home",
                CanClose = false,
                IsSelected = true
            });
        }


        public void SetTitleBySN()
        {
            this.Title =this.AssociateDeviceSerialNumber.ToString();
        }

        public void SetTitleByDesc()
        {
            this.Title =  this.DeviceDescription;
        }

        /// <summary>
        /// Ignores a null device, so a group without a live device keeps working without rename
        /// tracking or foreign tabs.
        /// </summary>
        internal void AssociateWithDeviceViewModel(DeviceViewModel deviceViewModel)
        {
            if (deviceViewModel != null)
            {
                this.AssociateDeviceViewModel = deviceViewModel;
                this.AssociateDeviceViewModel.NewDeviceNameEvent += OnNewDeviceName;
            }
        }

        /// <summary>
        /// Routes the device's new name through the DeviceDescription setter, so the title follows
        /// only in description mode.
        /// </summary>
        private void OnNewDeviceName(object sender, DeviceViewModel.NewDeviceNameEventArgs e)
        {
            this.DeviceDescription = e.Desc;
        }

        /// <summary>
        /// The whole check-and-add runs under the item lock. Example: with five items whose first
        /// file is A, adding a new path B appends B and then closes A. Adding a path that matches
        /// an open file C selects C, adds nothing and closes nothing.
        /// </summary>
        public override void AddItemVM(ItemViewModel itemVM)
        {
            FileViewModel fileVMtoClose = null;
            bool isFile = false;
            itemVM.Parent = this;
            lock (lockerItemViewModel)
            {
                if (itemsVM.Count >= 5)
                {
                    ItemViewModel tempItemVM = itemsVM.FirstOrDefault((w) => w is FileViewModel);
                    if (itemsVM != null)
                        fileVMtoClose = tempItemVM as FileViewModel;
                }
                foreach (FileViewModel fvm in itemsVM.Where((item) => item is FileViewModel))
                {
                    if (itemVM is FileViewModel && fvm.FilePath == (itemVM as FileViewModel).FilePath)
                    {
                        isFile = true;
                        fvm.IsSelected = true;
                    }
                }
                if (!isFile)
                    itemsVM.Add(itemVM);
            }
            // The close runs after the lock is released, and only when the new item was actually
            // appended.
            if (!isFile && fileVMtoClose != null)
            {
                fileVMtoClose.CloseFile();
            }
        }

        public System.Windows.Input.ICommand RemoveGroupCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Children are copied into lists under the lock, so the recursive removes and closes work
        /// over a snapshot instead of the live collection. Nested groups go first, then files, and
        /// finally the group detaches itself from a RootViewModel parent.
        /// </summary>
        public void RemoveGroup()
        {
            List<FilesGroupViewModel> fgVMs = new List<FilesGroupViewModel>();
            List<FileViewModel> fVMs = new List<FileViewModel>();
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel iVM in itemsVM)
                {
                    if (iVM is FilesGroupViewModel)
                        fgVMs.Add(iVM as FilesGroupViewModel);
                    if (iVM is FileViewModel)
                        fVMs.Add(iVM as FileViewModel);
                }
            }
            foreach (FilesGroupViewModel fgvm in fgVMs)
                fgvm.RemoveGroup();
            foreach (FileViewModel fvm in fVMs)
                fvm.CloseFile();
            if (this.Parent is RootViewModel)
                (this.Parent as RootViewModel).RemoveViewModel(this);
        }
        /// <summary>
        /// Rebuilds the tree written by FilesRootViewModel.SaveOptions. Each group point becomes a
        /// new child group that recursively loads its own points, and each common point becomes a
        /// file view model.
        /// </summary>
        public void LoadSettings(List<Melvitia.Turtle.Main.Models.FilePoint> aPoints)
        {
            foreach (Melvitia.Turtle.Main.Models.FilePoint file in aPoints)
            {
                if (file is Melvitia.Turtle.Main.Models.GroupFilePoint)
                {
                    Melvitia.Turtle.Main.Models.GroupFilePoint fv = file as Melvitia.Turtle.Main.Models.GroupFilePoint;
                    FilesGroupViewModel fgvm = new FilesGroupViewModel(fv.AssociateDeviceSerialNumber, fv.DeviceDescription);
                    this.AddItemVM(fgvm);
                    fgvm.LoadSettings(fv.Files);
                }
                if (file is Melvitia.Turtle.Main.Models.CommonFilePoint)
                {
                    Melvitia.Turtle.Main.Models.CommonFilePoint fv = file as Melvitia.Turtle.Main.Models.CommonFilePoint;
                    Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels.FileViewModel fvm = new FileViewModel(fv.FilePath, null);
                    this.AddItemVM(fvm);
                    // The foreign tab is restored only when the group has a linked device. It
                    // wraps the file's Records tab and is placed among that device's tabs.
                    if (fv.HasForeignTab && this.AssociateDeviceViewModel != null)
                    {
                        Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels.ForeignTabItemViewModel fitvm = new ForeignTabItemViewModel(fvm, fvm.GetDesktopByType(DesktopItemTypeEnum.Records));
                        fvm.OwnerDeviceViewModel = this.AssociateDeviceViewModel;
                        this.AssociateDeviceViewModel.AddTabItem(fitvm);
                    }
                }
            }
        }
        /// <summary>
        /// Unsubscribes from the device event before the base cleanup, so the device no longer
        /// holds a reference to this group through its handler.
        /// </summary>
        public override void Dispose()
        {
            if (this.associateDeviceViewModel != null)
                this.associateDeviceViewModel.NewDeviceNameEvent -= OnNewDeviceName;
            this.associateDeviceViewModel = null;
            base.Dispose();
        }
    }
}
