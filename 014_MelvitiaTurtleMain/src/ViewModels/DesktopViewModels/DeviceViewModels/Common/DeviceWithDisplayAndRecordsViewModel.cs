/*
 * Adds a live display and stored-record download to a device view model. Display state is held by
 * a Display helper created in the constructor, and most display members here simply forward to it.
 * Downloading starts from DownloadRecordsCommand, which asks whether to erase memory afterwards
 * and may ask for a PIN. StartDownloadRecords then gets a process from the subclass, subscribes to
 * its completed, stopped and progress events, and starts it. On completion the records are saved
 * to a file, shown in a file group and a Records tab, and memory is optionally erased. Subclasses
 * supply the device-specific processes, display view models, saving and erasing.
 */
using Melvitia.Types;
using Melvitia.CommService.Common;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Processes.MultiLoggers;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.FileViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.RootViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Display;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melvitia.Configuration.Types.Multilogger;
using System.IO;
using Melvitia.Exceptions;
using System.ServiceProcess;
using Melvitia.MSXUtils;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common
{
    public abstract class DeviceWithDisplayAndRecordsViewModel : DeviceViewModel, IDisplay, IRecords
    {
        #region IDisplay props

        /// <summary>
        /// Created in initialize and set to null in Dispose; after Dispose every member that
        /// forwards to DisplayPart throws NullReferenceException.
        /// </summary>
        private Display displayPart;

        public Display DisplayPart
        {
            get
            {
                return displayPart;
            }
        }

        public IDisplayProcess DisplayProcess
        {
            get { return DisplayPart.DisplayProcess; }
            set { DisplayPart.DisplayProcess = value; }
        }

        public DisplayController DisplayController
        {
            get { return DisplayPart.DisplayController; }
            set { DisplayPart.DisplayController = value; }
        }

        public bool IsDisplay
        {
            get { return DisplayPart.IsDisplay; }
        }

        public bool DisplayOnBackground
        {
            get { return DisplayPart.DisplayOnBackground; }
            set { DisplayPart.DisplayOnBackground = value; }
        }

        public bool IsCustomDisplay
        {
            get
            {
                return DisplayPart.IsCustomDisplay;
            }
            set
            {
                // PropertyChanged is raised only on a real change. The new value is then copied to
                // every channel model so they stay in step. Reading ChannelsSettings may call
                // CustomDisplayNeedSettingsChannels when the helper has no list yet, so setting
                // this flag can cause channel settings to be built.
                if (DisplayPart.IsCustomDisplay != value)
                {
                    DisplayPart.IsCustomDisplay = value;
                    OnPropertyChanged("IsCustomDisplay");
                    if (ChannelsSettings != null)
                    {
                        foreach (ChannelDisplayModel channelDisplay in ChannelsSettings)
                        {
                            channelDisplay.IsCustomDisplay = value;
                        }
                    }
                }
            }
        }

        public ForeignTabItemViewModel DisplayDesktop
        {
            get { return DisplayPart.DisplayDesktop; }
        }

        public bool NewDisplay
        {
            get { return DisplayPart.NewDisplay; }
            set
            {
                // The helper raises no notification of its own, so this wrapper raises it only
                // when the value differs.
                if (DisplayPart.NewDisplay != value)
                {
                    DisplayPart.NewDisplay = value;
                    OnPropertyChanged("NewDisplay");
                }
            }
        }

        /// <summary>
        /// Re-declared abstract so each concrete device must supply its own type and model.
        /// </summary>
        public abstract override DevType Type
        {
            get;
        }

        public abstract override string Model
        {
            get;
        }
        #endregion
        #region Record properties

        /// <summary>
        /// Backing state for the record properties below; each setter raises PropertyChanged only
        /// when the value actually changes, so repeated writes stay silent.
        /// </summary>
        private bool downloadingRecords;
        private bool isLogging;
        private bool readingRecord;
        /// <summary>
        /// Set by the download command's dialog before StartDownloadRecords and read in
        /// DownloadRecordsCompleted to decide whether to erase; it can be cleared there if saving
        /// fails and the user declines.
        /// </summary>
        private bool eraseDataAfterDownLoad;

        private bool erasingMemory;
        private byte ramOccupation;
        private double downloadingRecordsProgress;

        /// <summary>
        /// Last process started by StartDownloadRecords. It is kept so Dispose can stop it, and it
        /// is never reset to null here.
        /// </summary>
        protected Process downloadRecordsProcess;

        /// <summary>
        /// Device is downloading records.
        /// </summary>
        public bool DownloadingRecords
        {
            get
            {
                return downloadingRecords;
            }
            set
            {
                if (downloadingRecords != value)
                {
                    downloadingRecords = value;
                    OnPropertyChanged("DownloadingRecords");
                }
            }
        }

        /// <summary>
        /// Fed by the process's ProgressPercent event and reset to 0 when the download stops or
        /// completes.
        /// </summary>
        public double DownloadingRecordsProgress
        {
            get
            {
                return downloadingRecordsProgress;
            }
            set
            {
                if (value != downloadingRecordsProgress)
                {
                    downloadingRecordsProgress = value;
                    OnPropertyChanged("DownloadingRecordsProgress");
                }
            }
        }

        public bool ErasingMemory
        {
            get { return erasingMemory; }
            set
            {
                if (erasingMemory == value)
                    return;

                erasingMemory = value;
                OnPropertyChanged("ErasingMemory");
            }
        }

        public bool IsLogging
        {
            get { return isLogging; }
            set
            {
                if (isLogging != value)
                {
                    isLogging = value;
                    OnPropertyChanged("IsLogging");
                }
            }
        }

        public bool ReadingRecord
        {
            get { return readingRecord; }
            set
            {
                if (readingRecord != value)
                {
                    readingRecord = value;
                    OnPropertyChanged("ReadingRecord");
                }
            }
        }

        public byte RamOccupation
        {
            get { return ramOccupation; }
            set
            {
                if (ramOccupation != value)
                {
                    ramOccupation = value;
                    OnPropertyChanged("RamOccupation");
                }
            }
        }
        #endregion

        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="deviceIdent">Identification of device.</param>
        public DeviceWithDisplayAndRecordsViewModel(DeviceIdent deviceIdent)
            : base(deviceIdent)
        {
            // The Display helper and the commands must exist before anything binds to this view
            // model.
            initialize();
        }

        #region Initialize and commands

        private void initialize()
        {
            // The helper receives this object as IDisplay so it can call back for the display
            // process, controller and view model.
            displayPart = new Display(this);
            initDisplayCommands();
            initRecordsCommands();
            downloadingRecords = false;
            downloadingRecordsProgress = 0;
            erasingMemory = false;
        }

        #region Display commands

        public ICommand DisplayCommand { get; private set; }
        public ICommand StartDisplayCommand { get; private set; }

        private void initDisplayCommands()
        {
            // DisplayCommand shows an existing display tab or creates one; StartDisplayCommand
            // first closes the display-settings tab.
            DisplayCommand = new RelayCommand(Display);
            StartDisplayCommand = new RelayCommand(StartDisplayFromSettings);
        }
        #endregion

        #region Records commands

        public ICommand DownloadRecordsCommand { get; private set; }
        public ICommand EraseRecordsCommand { get; protected set; }

        private void initRecordsCommands()
        {
            // Asks Yes/No/Cancel on the Home tab. Yes erases after download, possibly after a PIN
            // check. No downloads without erasing. Cancel starts nothing.
            DownloadRecordsCommand = new RelayCommand(o =>
            {
                // Cleared first so a true value left over from an earlier download cannot carry
                // into this one.
                eraseDataAfterDownLoad = false;

                TabItemViewModel tabHome = GetDesktopByType(DesktopItemTypeEnum.Home);
                tabHome.Dialog = new DesktopDialogViewModel(DialogModeEnum.YesNoCancel, "Erase data after download",
                "Do you want to erase data after successful download?", o1 =>
                {
                    // With PIN protection configured, the question dialog is replaced by a PIN
                    // dialog that checks against MenuPIN; otherwise the download starts at once
                    // with erasing.
                    if (((this.DeviceInfoData as ConfigurationMultiLogger).DeviceConfPINProtection))
                    {
                        // Only the second callback sets erasing and starts the download; the first
                        // is empty, so that path neither downloads nor erases.
                        tabHome.Dialog = new PINDialogViewModel("PIN1 authentication", "Device has set PIN1 authentication.",
                            (this.DeviceInfoData as ConfigurationMultiLogger).MenuPIN,
                            o2 => { },
                            o2 =>
                            {
                                eraseDataAfterDownLoad = true;
                                this.StartDownloadRecords();
                            });
                    }
                    else
                    {
                        eraseDataAfterDownLoad = true;
                        this.StartDownloadRecords();
                    }
                }, o1 =>
                {
                    // No: download without erasing.
                    eraseDataAfterDownLoad = false;
                    this.StartDownloadRecords();
                }, o1 =>
                {
                    // Cancel: the flag is cleared and no download is started.
                    eraseDataAfterDownLoad = false;
                });
            });
            // The setter is protected so subclasses can replace this command.
            EraseRecordsCommand = new RelayCommand(o => { this.EraseRecords(); });
        }
        #endregion

        #endregion

        /// <summary>
        /// When the write-configuration process reports that it also downloaded records, the
        /// subclass handles them. Otherwise nothing happens here, and the base implementation is
        /// not called.
        /// </summary>
        internal override void WriteConfigurationCompleted(ProccesCompletedEventArg processData)
        {
            if (writeConfigurationProcess is IWriteConfigurationProcess &&
                (writeConfigurationProcess as IWriteConfigurationProcess).DownloadedRecord)
            {
                DownloadRecordAfterWriteConfiguration(processData);
            }
        }

        internal abstract override void InitDownloadConfiguraionProcess();
        internal abstract override void DownloadConfigurationCompleted(ProccesCompletedEventArg processData, TabItemViewModel confTab);
        internal abstract override void InitWriteConfiguraionProcess();

        internal abstract override ProccesCompletedEventArg GetEventArgsFromStartEdit(ProcessStartEditModeCompletedEventArgs eventArgs);

        internal abstract void DownloadRecordAfterWriteConfiguration(ProccesCompletedEventArg processData);

        /// <summary>
        /// A null tab returns false. The display tab is removed only if the helper agrees. A tab
        /// wrapping a FileViewModel has the file's owner link cleared before removal. Every other
        /// tab goes straight to the base removal.
        /// </summary>
        internal override bool RemoveTabItem(TabItemViewModel tab)
        {
            bool isRemoved = false;

            if (tab != null)
            {
                if (tab.Equals(DisplayPart.DisplayDesktop))
                {
                    bool isRemovedDisp = true;
                    if (isRemovedDisp)
                    {
                        // RemoveDisplayItem returns false while the display process reports a
                        // custom display. The display is then moved to the background and the tab
                        // stays.
                        isRemoved = DisplayPart.RemoveDisplayItem();

                        if (isRemoved)
                        {
                            isRemoved = base.RemoveTabItem(tab);
                        }
                    }

                }
                else
                {
                    if (tab is ForeignTabItemViewModel && (tab as ForeignTabItemViewModel).BaseOnDeviceViewModel is FileViewModel)
                    {
                        ((tab as ForeignTabItemViewModel).BaseOnDeviceViewModel as FileViewModel).OwnerDeviceViewModel =
                            null;
                        isRemoved = base.RemoveTabItem(tab);
                    }
                    else
                    {
                        isRemoved = base.RemoveTabItem(tab);
                    }
                }
            }
            return isRemoved;
        }

        public void RemoveDisplay()
        {
            // The helper clears its background flag and then calls RemoveTabItem with the display
            // desktop, which lands in the display branch above.
            DisplayPart.RemoveDisplay();
        }

        #region IDisplay members

        public void StartDisplay(bool isBackground, DisplaysRootViewModel parentItem)
        {
            // The helper creates a display only when none exists. Otherwise it just brings a
            // background display to the front when isBackground is false.
            DisplayPart.StartDisplay(isBackground, parentItem);
        }

        public abstract void InitSettingsDisplayModel();

        private void Display(object o)
        {

            // Selects this device. If a display tab exists, it is made visible and selected;
            // otherwise a new foreground display is started under the shared Displays root.
            IsSelected = true;
            if (DisplayDesktop != null)
            {
                if (DisplayOnBackground)
                {
                    // Setting this to false makes the hidden view model and tab visible again
                    // through the helper's setter, so the selected tab can be seen.
                    DisplayOnBackground = false;
                }
                SelectedTab = DisplayDesktop;
            }
            else
            {
                StartDisplay(false, ManageDeviceViewModelContainer.Instance.Displays);
            }
        }

        private void StartDisplayFromSettings(object o)
        {
            // Removing the settings tab first means the display opens with the settings desktop
            // already closed.
            TabItemViewModel settingsTab = GetDesktopByType(DesktopItemTypeEnum.DisplaySettings);
            if (settingsTab != null)
            {
                RemoveTabItem(settingsTab);
            }
            StartDisplay(false, ManageDeviceViewModelContainer.Instance.Displays);
        }

        public abstract IDisplayProcess GetSpecificDisplayProcess();

        public abstract DisplayController GetDisplayController();

        public ObservableCollection<ChannelDisplayModel> ChannelsSettings
        {
            // Filled lazily. When the helper has no list, the subclass's
            // CustomDisplayNeedSettingsChannels is called, and the helper's list is returned
            // afterwards. The result can still be null if the subclass did not assign one. The
            // setter notifies on every write.
            get
            {
                if (displayPart.ChannelsSettings == null)
                {
                    CustomDisplayNeedSettingsChannels();
                }
                return displayPart.ChannelsSettings;
            }
            set
            {
                displayPart.ChannelsSettings = value;
                OnPropertyChanged("ChannelsSettings");
            }
        }
        public abstract DisplayViewModel GetDisplayViewModel();
        public abstract void CustomDisplayNeedSettingsChannels();
        #endregion

        #region IRecords members

        public void CloseFile(FileViewModel fileViewModel)
        {
            TabItemViewModel tabRecord = null;

            // Tabs are scanned under lockerTabs, and the removal runs after the lock is released.
            // If several Records tabs wrap the same file, the last one found is closed; if none
            // do, nothing happens.
            lock (lockerTabs)
            {
                foreach (TabItemViewModel tab in tabs)
                {
                    if (tab is ForeignTabItemViewModel && tab.DesktopType == DesktopItemTypeEnum.Records &&
                        (tab as ForeignTabItemViewModel).BaseOnDeviceViewModel.Equals(fileViewModel))
                    {
                        tabRecord = tab;
                    }
                }
            }
            if (tabRecord != null)
            {
                // Goes through RemoveTabItem, so the file's OwnerDeviceViewModel is cleared as
                // well.
                RemoveTabItem(tabRecord);
            }
        }

        public void StartDownloadRecords()
        {
            // DownloadingRecords guards against a second download while one is running. It is
            // cleared again only by the stopped or completed paths.
            if (!DownloadingRecords)
            {
                IsSelected = true;
                SelectedTab = GetDesktopByType(DesktopItemTypeEnum.Home);
                DownloadingRecords = true;
                downloadRecordsProcess = GetDownloadRecords();
                // Handlers are attached before Start so events raised early in the run are not
                // missed. The process must also implement IProgressPercentProcess.
                downloadRecordsProcess.CompletedEvent += new Process.ProccesCompletedEventHandler(downloadRecordsProcess_Completed);
                downloadRecordsProcess.StoppedEvent += new Process.ProccesStoppedEventHandler(downloadRecordsProcess_Stopped);
                (downloadRecordsProcess as IProgressPercentProcess).ProgressPercentEvent +=
                    downloadRecordsProcess_ProgressPercentEvent;
                downloadRecordsProcess.Start();
            }
        }

        void downloadRecordsProcess_Completed(object sender, ProccesCompletedEventArg e)
        {
            DownloadRecordsCompleted(e.ResponseData);
        }

        void downloadRecordsProcess_ProgressPercentEvent(object sender, Operation.ProgressPercentEventArgs e)
        {
            DownloadingRecordsProgress = e.ProgressPercent;
        }

        void downloadRecordsProcess_Stopped(object sender, EventArgs e)
        {
            // Download state is reset first so the UI leaves its downloading mode. Error details
            // are added to the warning only when the process stopped because of an error.
            DownloadingRecords = false;
            DownloadingRecordsProgress = 0;
            Process process = sender as Process;
            string errorMessage = "";
            if (process.StopByError)
            {
                errorMessage = new ExcExplorer(process.ActualOperation.Error).UserMessage;
            }
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning,
                "Download record is unsuccessful")
            { DeviceDesc = Desc, Description = "Download record is unsuccessful. " + errorMessage });
        }

        protected void DownloadRecordsCompleted(OpResponseData responseData)
        {
            // Empty data shows a dialog and saves nothing. Otherwise the folder is built from the
            // data folder and the serial number (0 when unknown). If it cannot be created, the
            // user may pick another folder. Then the file is saved, loaded, grouped, opened in a
            // tab, reported and optionally exported, and memory is erased if requested.
            if ((responseData as IRecordsResponseData).Data.Count() == 0)
            {
                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.Ok, "No data", "Data memory is empty.");
            }
            else
            {
                bool isWritedAllData = true;
                // Taken once and passed to SaveToFile so the file has a single timestamp.
                DateTime datetime = DateTime.Now;
                string path = MSXEntriesMultilogger.MakePath(ProgramSettingsContainer.ProgramSettings.DataFolder, SerialNumber ?? 0);
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                    }
                    catch
                    {
                        // The folder dialog is created before the question and disposed
                        // afterwards, whatever the user answers.
                        FolderBrowserDialog folderDialog = new FolderBrowserDialog();

                        DialegResultEnum dialegResult =
                            BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                            "Cannot create path to save file.",
                            string.Format("Cannot create path '{0}'. Do you want to new path? If you choose No, data wasn't saved.", path));
                        if (dialegResult == DialegResultEnum.Yes)
                        {
                            folderDialog.ShowDialog();
                            path = folderDialog.SelectedPath;
                        }
                        folderDialog.Dispose();
                        // An answer of No or an empty selected path skips saving. If erasing was
                        // requested, the user must confirm erasing unsaved data, and answering No
                        // keeps the data on the device.
                        if (dialegResult == DialegResultEnum.No || path == "")
                        {
                            isWritedAllData = false;

                            if (eraseDataAfterDownLoad)
                            {
                                DialegResultEnum dialegResultErase =
                                BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo,
                                "Data wasn't saved.",
                                "Data wasn't saved. Do you really want to erase data from device?");
                                if (dialegResultErase == DialegResultEnum.No)
                                {
                                    eraseDataAfterDownLoad = false;
                                }
                            }
                        }

                    }

                }
                if (isWritedAllData)
                {
                    string filePath = SaveToFile(responseData as IRecordsResponseData, path, SerialNumber ?? 0, datetime);

                    FileViewModel fileViewModel = GetFileViewModel(filePath);
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(fileViewModel.LoadData));   // its records view is made on the UI thread

                    List<FilesGroupViewModel> fileGroups = ManageDeviceViewModelContainer.Instance.Files.GetGroups();
                    // Files are grouped by device serial number. A missing group is created on the
                    // UI thread and added to the Files root before the file is added to it.
                    FilesGroupViewModel groupParent = fileGroups.FirstOrDefault(w => w.AssociateDeviceSerialNumber == (SerialNumber ?? 0));
                    if (groupParent == null)
                    {
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { groupParent = new FilesGroupViewModel(SerialNumber ?? 0, Desc); }));   // its panels are made on the UI thread
                            ManageDeviceViewModelContainer.Instance.Files.AddItemVM(groupParent);
                        }
                    }
                    groupParent.AddItemVM(fileViewModel);
                    groupParent.IsExpanded = true;

                    ForeignTabItemViewModel recordsDesktop =
                        new ForeignTabItemViewModel(fileViewModel,
                            fileViewModel.GetDesktopByType(DesktopItemTypeEnum.Records));
                    // The new Records tab is selected only when the user is still on this device's
                    // Home tab; otherwise it is added unselected.
                    if (IsSelected && SelectedTab.DesktopType == DesktopItemTypeEnum.Home)
                    {
                        recordsDesktop.IsSelected = true;
                    }
                    AddTabItem(recordsDesktop);

                    NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information,
                        "Downloading record was completed.")
                    {
                        DeviceDesc = Desc,
                        Description = "Download record is completed successful. Save to file " + fileViewModel.FilePath
                    });

                    if (ProgramSettingsContainer.ProgramSettings.SendDataToDBAuto)
                    {
                        fileViewModel.ExportToDB();
                    }
                }
                // Erasing also runs when the save was skipped but the user confirmed erasing
                // unsaved data.
                if (eraseDataAfterDownLoad)
                {
                    EraseRecords();
                }

            }

            // Reached on every path, including empty memory, so the download state always ends
            // cleared.
            DownloadingRecords = false;
            DownloadingRecordsProgress = 0;
        }

        public abstract void EraseRecords();

        public abstract DownloadRecordsProcces GetDownloadRecords();

        public abstract string SaveToFile(IRecordsResponseData responseData, string path, int serialNumber, DateTime dateTime);

        public abstract FileViewModel GetFileViewModel(string fileName);

        #endregion

        #region IDisposable Members

        public override void Dispose()
        {
            // Disposing the helper stops the display and removes its tab. A running download
            // process is stopped before the base class cleans up.
            if (DisplayPart != null)
            {
                DisplayPart.Dispose();
            }
            displayPart = null;
            if (downloadRecordsProcess != null)
            {
                downloadRecordsProcess.Stop();
            }
            base.Dispose();
        }
        #endregion
    }
}
