/*
 * Serves as the root of the opened-files tree, holding files and device groups and providing the
 * open-file and close-all commands. Opening a file shows a waiting panel and loads the data
 * asynchronously. On completion, the file is placed into the first group, from the container's
 * Files root, whose serial number matches the file's configuration, or into a new group added to
 * that root. GetFiles and GetGroups flatten the nested tree under the item lock. SaveOptions
 * writes the same tree into the application settings as file points, which
 * FilesGroupViewModel.LoadSettings reads back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels
{
    class FilesRootViewModel : RootViewModel
    {
        public FilesRootViewModel()
            : base()
        {
            AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new RootHomePnl())
            { HeaderTitle = "Files home", IsSelected = true }); 
            initCommands();
        }
        #region ICommand
        /// <summary>
        /// Gets the OpenFileCommand.
        /// </summary>
        public System.Windows.Input.ICommand OpenFileCommand
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the CloseAllCommand.
        /// </summary>
        public System.Windows.Input.ICommand CloseAllCommand
        {
            get;
            private set;
        }
        private void initCommands()
        {
            this.OpenFileCommand = new RelayCommand((o) => this.OpenFile());
            this.CloseAllCommand = new RelayCommand(
                (o) => 
                    {
                        // When invoked on a group, the whole group is removed, including itself.
                        // On the plain root, only its children are removed or closed, and the root
                        // stays.
                        if (Containers.BlockingDialogViewModelContainer.Instance.Show(DialogViewModels.DialogModeEnum.YesNo,  "Close and remove all", "Do you want to close and remove all files and groups of this item?") == DialogViewModels.DialegResultEnum.Yes)
                        {
                            if (this is FilesGroupViewModel)
                                (this as FilesGroupViewModel).RemoveGroup();
                            else
                            {
                                List<FileViewModel> fvms = new List<FileViewModel>();
                                List<FilesGroupViewModel> gvms = new List<FilesGroupViewModel>();
                                // Children are gathered under the lock and then removed outside
                                // it, over a snapshot of the item collection.
                                lock (lockerItemViewModel)
                                {
                                    foreach (ItemViewModel iVM in itemsVM)
                                    {
                                        if (iVM is FileViewModel)
                                            fvms.Add(iVM as FileViewModel);
                                        else if (iVM is FilesGroupViewModel)
                                            gvms.Add(iVM as FilesGroupViewModel);
                                    }
                                }
                                foreach (FilesGroupViewModel gVM in gvms)
                                    gVM.RemoveGroup();
                                foreach (FileViewModel fVM in fvms)
                                    fVM.CloseFile();
                            }
                        }
                    }
            );
        }
        #endregion

        #region Actions
        /// <summary>
        /// Opening file
        /// </summary>
        private void OpenFile()
        {
            // Expands this node before the dialog opens. The new file is placed by the completion
            // handler, not necessarily under this node.
            this.IsExpanded = true;
            System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog() { InitialDirectory = Melvitia.Turtle.Main.TurtleConsts.Instance.DefaultDataFolder };
            if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SetWaitingPnl(DesktopItemTypeEnum.Home, "Please wait. Loading data.");
                FileViewModel fileVM = new FileViewModel(openFileDlg.FileName, null);
                // The handler is attached before LoadData so a completion raised during the call
                // is still seen. The handler then detaches itself.
                fileVM.LoadFileCompletedEvent += fileVM_LoadFileCompletedEvent;
                fileVM.LoadData();
            }
        }
        #endregion


        #region Others

        /// <summary>
        /// Groups come from the container's Files root, flattened in depth-first order, so nested
        /// groups take part and the first match wins. A file with a configuration matches on its
        /// serial number passed through ToBCDInt, and a file without one matches a group with
        /// serial number 0.
        /// </summary>
        void fileVM_LoadFileCompletedEvent(object sender, EventArgs e)
        {
            this.RemoveWaitingPnl();
            FileViewModel fileVM = sender as FileViewModel;
            fileVM.LoadFileCompletedEvent -= fileVM_LoadFileCompletedEvent;
            bool isGroup = false;
            List<FilesGroupViewModel> tempGVMs = Containers.ManageDeviceViewModelContainer.Instance.Files.GetGroups();
            for (int i = 0; i < tempGVMs.Count && !isGroup; i++)
            {
                FilesGroupViewModel tempGVM = tempGVMs[i];
                if (fileVM.Configuration != null)
                {
                    if (tempGVM.AssociateDeviceSerialNumber == fileVM.Configuration.SerialNumber.ToBCDInt())
                    {
                        isGroup = true;
                        tempGVM.AddItemVM(fileVM);
                    }
                }
                else
                {
                    if (tempGVM.AssociateDeviceSerialNumber == 0)
                    {
                        isGroup = true;
                        tempGVM.AddItemVM(fileVM);
                    }
                }
            }
            // With no match, a new group is made from the configuration, or with serial number 0
            // and description "unknown", and is always added to the container's Files root rather
            // than to this node.
            if (!isGroup)
            {
                FilesGroupViewModel tempGroupVM;                    
                if (fileVM.Configuration != null)
                    tempGroupVM = new FilesGroupViewModel(fileVM.Configuration.SerialNumber.ToBCDInt(), fileVM.Configuration.DeviceDescription);
                else
                    tempGroupVM = new FilesGroupViewModel(0, "unknown");
                tempGroupVM.AddItemVM(fileVM);
                Containers.ManageDeviceViewModelContainer.Instance.Files.AddItemVM(tempGroupVM);
            }
            fileVM.IsSelected = true;
        }
        /// <summary>
        /// Recursive: files directly under this node come first in item order, each group's files
        /// at the point the group appears. Nested locks are taken while the parent's lock is held.
        /// </summary>
        public ObservableCollection<FileViewModel> GetFiles()
        {
            ObservableCollection<FileViewModel> fileViewModels = new ObservableCollection<FileViewModel>();
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel itemVM in itemsVM)
                {
                    if (itemVM is FileViewModel)
                        fileViewModels.Add(itemVM as FileViewModel);
                    if (itemVM is FilesGroupViewModel)
                        foreach (FileViewModel v in (itemVM as FilesGroupViewModel).GetFiles())
                            fileViewModels.Add(v);
                }
            }
            return fileViewModels;
        }
        /// <summary>
        /// Each group is listed before its own subgroups, giving the depth-first order the load
        /// handler searches.
        /// </summary>
        public List<FilesGroupViewModel> GetGroups()
        {
            List<FilesGroupViewModel> fileViewModels = new List<FilesGroupViewModel>();
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel itemVM in itemsVM)
                {
                    if (itemVM is FilesGroupViewModel)
                    {
                        fileViewModels.Add(itemVM as FilesGroupViewModel);
                        foreach (FilesGroupViewModel v in (itemVM as FilesGroupViewModel).GetGroups())
                            fileViewModels.Add(v);
                    }
                }
            }
            return fileViewModels;
        }

        /// <summary>
        /// Overridden with an empty body, so the base class's group confirmation has no effect for
        /// file roots.
        /// </summary>
        protected override void ConfirmAddGroup(object o)
        {
            //no code;
        }

        /// <summary>
        /// Only file and group items are written, and other item types are skipped. A file records
        /// whether it has a device owner, which LoadSettings uses to recreate its foreign tab. A
        /// group records its serial number and description, then recurses into its own point list.
        /// </summary>
        protected void SaveOptions(List<Melvitia.Turtle.Main.Models.FilePoint> aPoints)
        {
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel itemVM in itemsVM)
                {
                    if (itemVM is FileViewModel)
                    {
                        FileViewModel fileVM = itemVM as FileViewModel;
                        Melvitia.Turtle.Main.Models.CommonFilePoint fv = new Melvitia.Turtle.Main.Models.CommonFilePoint()
                        {
                            FilePath = fileVM.FilePath,
                            HasForeignTab = fileVM.OwnerDeviceViewModel != null
                        };
                        aPoints.Add(fv);
                    }
                    if (itemVM is FilesGroupViewModel)
                    {
                        FilesGroupViewModel fileVM = itemVM as FilesGroupViewModel;
                        Melvitia.Turtle.Main.Models.GroupFilePoint fv = new Melvitia.Turtle.Main.Models.GroupFilePoint()
                        {
                            AssociateDeviceSerialNumber = fileVM.AssociateDeviceSerialNumber,
                            DeviceDescription = fileVM.DeviceDescription
                        };
                        ((FilesGroupViewModel)fileVM).SaveOptions(fv.Files);

                        aPoints.Add(fv);
                    }
                }
            }
        }
        /// <summary>
        /// The stored list is cleared first, so saving replaces the previous tree instead of
        /// appending to it.
        /// </summary>
        public void SaveOptions()
        {
            Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions.Files.Clear();
            this.SaveOptions(Melvitia.Turtle.Main.Properties.Settings.Default.FileOptions.Files);
        }
        #endregion
    }
}
