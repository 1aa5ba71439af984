/*
 * Represents one device in the desktop. It keeps the device's connection identity, its device
 * information, whether it is connected and its clock, and it runs the configuration download and
 * write processes. A derived class creates each process through the Init… hooks. This class
 * subscribes to the process's completed, stopped and progress events before starting it, then
 * hands the results back through the abstract Completed hooks and posts a result entry to the
 * NotifyCentrum. The two process fields are shared by these flows; closing the configuration tab
 * and Dispose stop them. Setting the serial number for the first time can merge this device into
 * an existing one held by ManageDeviceViewModelContainer.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.Generic;
using Melvitia.Types;
using Melvitia.Turtle.Main.Converters;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.ConfigurationGUI;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using EvdaVan.ConvertUtils;
using Melvitia.Turtle.Main.CommToService;
using Melvitia.Turtle.Main.CommToService.Processes;
using Melvitia.Turtle.Main.CommToService.Operations;
using Melvitia.GUICompoment.Wizard;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.Containers;
using Melvitia.CommunicationLibraryCommon.PhysicalLayer;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels {

    /// <summary>
    /// Derived classes supply the type, model and state refresh, and build the concrete download
    /// and write processes.
    /// </summary>
    public abstract class DeviceViewModel : ItemViewModel {

        /// <summary>
        /// Starts false in the constructor and changes only through the IsFullLicence setter, which
        /// SetLicence uses.
        /// </summary>
        private   bool  isFullLicence; // this device has full licence

        #region First Group -Connection device 
        /// <summary>
        /// Identification device
        /// </summary>
        private DeviceIdent communicationIdent;
        #endregion

        private   string desc;
        private   bool   isRTCLowVoltage;

        #region Third group - device information 
        /// <summary>
        /// Configuration data 
        /// </summary>
        private Configuration.Types.Configuration deviceInfoData;
        /// <summary>
        /// Updated on each tick of deviceTimer through deviceTimer_NewTimeEvent.
        /// </summary>
        private DateTime time;

        public abstract DevType Type { get; }

        public abstract string Model { get; }

        /// <summary>
        /// Unlike most setters here, it raises PropertyChanged on every assignment, even when the
        /// value is the same.
        /// </summary>
        public bool IsFullLicence {
            get { return isFullLicence; }
            set {
                isFullLicence = value;
                this.OnPropertyChanged("IsFullLicence");
            }
        }

        /// <summary>
        /// Identification of comunication between program and device
        /// </summary>
        public DeviceIdent CommunicationIdent {
            get{
                return communicationIdent;
            }
            set{
                // Logging and copying the serial number happen only when an identity is replaced,
                // never on the first assignment from the constructor. The old serial number is
                // written onto the incoming identity, so the device keeps its number across a
                // change of connection settings.
                if (this.communicationIdent != value) {
                    if (this.communicationIdent != null) {
                        Logging("Change connection settings from: " + this.communicationIdent.ConnIdent.IntfToString() + " to: " + value.ConnIdent.IntfToString());
                        value.SerialNumber = communicationIdent.SerialNumber;
                    }
                    this.communicationIdent = value;

                    OnPropertyChanged("CommunicationIdent");
                    // ConnectionTypeToString is derived from the identity, so it must be notified
                    // along with it.
                    OnPropertyChanged("ConnectionTypeToString");
                }
           }
        }

        public string ConnectionTypeToString
        {
            get {
                // Gives "Not defined" when no identity is set; otherwise it gives the connection
                // interface text.
                if (CommunicationIdent != null) {
                    return CommunicationIdent.ConnIdent.IntfToString();
                }
                return "Not defined";
            }
        }

        /// <summary>
        /// The getter reads straight from CommunicationIdent, which the constructor guarantees is
        /// non-null.
        /// </summary>
        public int? SerialNumber {
            get {
                return CommunicationIdent.SerialNumber;
            }
            set {
                // Only the first assignment acts, while the identity has no serial number yet;
                // later assignments are ignored and raise no notification.
                if(CommunicationIdent.SerialNumber == null){
                    CommunicationIdent.SerialNumber = value;
                    DeviceViewModel deviceWithFileGroup;
                    // If the container reports the number as new, this device keeps it. Otherwise
                    // the out parameter holds the existing view model that this device is folded
                    // into.
                    if (ManageDeviceViewModelContainer.Instance.CheckIsNewSN(this, out deviceWithFileGroup)) {
                        
                        List<FilesGroupViewModel> filesGroups = ManageDeviceViewModelContainer.Instance.Files.GetGroups();
                        // Takes only the first file group that records this serial number but is
                        // bound to another view model, and binds it to this device.
                        FilesGroupViewModel groupWithSameSerialNumber = filesGroups.FirstOrDefault((group) => group.AssociateDeviceSerialNumber == CommunicationIdent.SerialNumber && group.AssociateDeviceViewModel != this);
                        if (groupWithSameSerialNumber != null) {
                            groupWithSameSerialNumber.AssociateWithDeviceViewModel(this);
                        }
                        // PropertyChanged is raised only in the new-number branch, because in the
                        // other branch this view model is being removed.
                        OnPropertyChanged("SerialNumber");
                    } else {
                        // The already listed device takes over this connection identity, refreshes
                        // its state, becomes selected, and this duplicate's tab is removed from
                        // the root.
                        NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Your device was detected in the list.") { Description = "Your device was detected in the list. Connection paramters will be change." });
                        // The existing device's setter logs the change and copies its own serial
                        // number onto this identity object, which both view models then share.
                        deviceWithFileGroup.CommunicationIdent = this.CommunicationIdent;
                        deviceWithFileGroup.GetDeviceState();

                        //Remove tab from WS for deleted device. Theirs SN was added to WS device. 
                        if (Parent != null && Parent is RootViewModel) {
                            (Parent as RootViewModel).RemoveViewModel(this);
                        }
                        deviceWithFileGroup.IsSelected = true;
                    }
                }
            }
        }

        public byte[] FW {
            get;
            set;
        }

        public FirmwareType Fwx {
            get;
            set;
        }

        /// <summary>
        /// Gives an empty string until device information arrives; WasRefreshedDeviceInfoData
        /// notifies the view when it changes.
        /// </summary>
        public string FirmwareHex {
            get {
                if (DeviceInfoData == null) {                  
                    return "";
                }
                return this.DeviceInfoData.FirmwareHexBinding;
            }
        }
        public string Firmware {
            get {
                if(DeviceInfoData == null){
                    return"";
                }
                return this.DeviceInfoData.FirmwareBinding;
            }
        }

        /// <summary>
        /// PropertyChanged is always raised. NewDeviceNameEvent fires only while the device is
        /// connected and has a subscriber, and it fires after the property notification.
        /// </summary>
        public string Desc {
            get { return desc; }
            set { 
                desc = value;
                OnPropertyChanged("Desc");

                if (IsConnect && NewDeviceNameEvent!=null) {
                    NewDeviceNameEvent(this, new NewDeviceNameEventArgs(desc));
                }
            }
        }

        public event NewDeviceNameEventHandler NewDeviceNameEvent;
        public delegate void NewDeviceNameEventHandler(object sender, NewDeviceNameEventArgs e);
        /// <summary>
        /// Carries the new description; it is read-only once constructed.
        /// </summary>
        public class NewDeviceNameEventArgs : EventArgs {
            public string Desc { private set; get; }
            public NewDeviceNameEventArgs(string desc) {
                this.Desc = desc;
            }
        }

        /// <summary>
        /// Notifies only on an actual change of value.
        /// </summary>
        public bool IsRTCLowVoltage {
            get {
                return isRTCLowVoltage;
            }
            set {
                if (isRTCLowVoltage != value) {
                    isRTCLowVoltage = value;
                    OnPropertyChanged("IsRTCLowVoltage");
                }
            }
        }

        /// <summary>
        /// Driven by the device timer, so it is notified on every tick, whether or not the value
        /// changed.
        /// </summary>
        public DateTime Time {
            get {
                return time;
            }
            set {
                time = value;
                OnPropertyChanged("Time");
            }
        }

        /// <summary>
        /// Reads through the identity without a null check and relies on the constructor having set
        /// it.
        /// </summary>
        public PhysicalLayerEnum ConnType {
            get {
                return CommunicationIdent.ConnIdent.PhysicalLayer;
            }
        }

        public Configuration.Types.Configuration DeviceInfoData {
            get { return deviceInfoData; }
            set {
                // A null value is ignored, so the last received information stays in place. Each
                // non-null assignment refreshes the dependent firmware notifications.
                if(value != null){
                    deviceInfoData = value;
                    WasRefreshedDeviceInfoData();
                }
            }
        }
        #endregion

        
        #region Seact property

        private bool isConnect;
        /// <summary>
        /// ReconnectEvent fires only on a change from false to true; setting the same value again
        /// does nothing.
        /// </summary>
        public bool IsConnect {
            get {
                return isConnect;
            }
            set {
                if (isConnect != value) {
                    isConnect = value;
                    OnPropertyChanged("IsConnect");
                    if (isConnect && ReconnectEvent != null) {
                        ReconnectEvent(this, new EventArgs());
                    }
                }
            }
        }

        public event System.EventHandler ReconnectEvent;

        private bool isGettingDeviceState;
        public bool IsGettingDeviceState {
            get {
                return isGettingDeviceState;
            }
            set {
                if (isGettingDeviceState != value) {
                    isGettingDeviceState = value;
                    OnPropertyChanged("IsGettingDeviceState");
                }
            }
        }

        #endregion
        #region download configuration
        /// <summary>
        /// Replaced on each StartDownloadConfiguration by InitDownloadConfiguraionProcess in the
        /// derived class; Dispose stops the last one.
        /// </summary>
        protected Process downloadConfigurationProcess;

        /// <summary>
        /// Set from the process's progress events and reset to 0 when the process stops or
        /// completes.
        /// </summary>
        public double DownloadingConfProgress {
            get { return downloadingConfProgress; }
            set {
                if (downloadingConfProgress != value) {
                    downloadingConfProgress = value;

                    OnPropertyChanged("DownloadingConfProgress");
                }
            }
        }
        private double downloadingConfProgress;

        /// <summary>
        /// Acts as the guard in StartDownloadConfiguration: while true, a new download is not
        /// started. It is cleared in both the stopped and the completed handlers.
        /// </summary>
        public bool DownloadingConf {
            get {
                return downloadingConf;
            }
            set {
                if (downloadingConf != value) {
                    downloadingConf = value;
                    OnPropertyChanged("DownloadingConf");
                }
            }
        }


        private bool downloadingConf;

        public bool WritingConf {
            get {
                return writingConf;
            }
            set {
                if (writingConf != value) {
                    writingConf = value;
                    OnPropertyChanged("WritingConf");
                }
            }
        }

        public double WritingConfProgress {
            get { return writingConfProgress; }
            set {
                if (writingConfProgress != value) {
                    writingConfProgress = value;

                    OnPropertyChanged("WritingConfProgress");
                }
            }
        }
        
        /// <summary>
        /// Created by InitWriteConfiguraionProcess inside GoToConfigurationEditMode. It is stopped
        /// when the configuration tab closes, unless it wants to write, and it is always stopped in
        /// Dispose.
        /// </summary>
        protected Process writeConfigurationProcess;
        private bool writingConf;
        private double writingConfProgress;

        /// <summary>
        /// Disposed and set to null when the configuration tab is closed, so it must be non-null
        /// whenever that tab exists.
        /// </summary>
        public ConfigurationGUIController Configuration {
            get;
            protected set;
        }

        public Configuration.Types.Configuration ConfigurationData { get; set; }
        #endregion

        #region Command 

        public ICommand DeleteDeviceCommand { get; private set; }
        public ICommand EditDeviceCommand { get; private set; }
        public ICommand ConfigureCommand { get; private set; }
        public ICommand ConfirmAlarmCommand { get; private set; }
        public ICommand ConfigureFromFileCommand { get; private set; }
        #endregion

        /// <summary>
        /// Validates the identity before assigning it. Because the field is still null at this
        /// point, the setter skips logging and skips copying the serial number.
        /// </summary>
        public DeviceViewModel(DeviceIdent deviceIdent) {
            isFullLicence = false;

            if (deviceIdent == null) {
                throw new ArgumentNullException("deviceIdent", "DeviceViewModel must be set deviceIdent.");
            }
            CommunicationIdent = deviceIdent;           

            InitCommads();
            Fwx = new FirmwareType();
        }

        /// <summary>
        /// Also called on an existing device when it takes over the identity of a duplicate in the
        /// SerialNumber setter.
        /// </summary>
        public abstract void GetDeviceState();

        /// <summary>
        /// Builds the delete, configure and edit commands.
        /// </summary>
        private void InitCommads() {
            DeleteDeviceCommand = new RelayCommand(o => {
                // The device is removed only on a Yes answer from the blocking dialog; any other
                // result leaves it unchanged.
                if (BlockingDialogViewModelContainer.Instance.Show(DialogModeEnum.YesNo, "Remove this device", "Do you want to remove this device?") == DialegResultEnum.Yes) {
                    this.RemoveDevice();
                }
            });

            ConfigureCommand = new RelayCommand(o => {
                // If a configuration tab is already open, it is selected instead of downloading
                // again. Otherwise a download starts, and DownloadingConf keeps a second one from
                // starting while the first runs.
                TabItemViewModel confTab = GetDesktopByType(DesktopItemTypeEnum.Configuration);
                if (confTab != null) {
                    IsSelected = true;
                    SelectedTab = confTab;
                } else {
                    this.StartDownloadConfiguration();
                }
            });

            EditDeviceCommand = new RelayCommand(o => {
                // Opens a closable wizard tab bound to a DeviceDetailViewModel for this device.
                WizardView temp = new WizardView();
                temp.DataContext = new DeviceDetailViewModel(this);
                AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.EditDevice, temp) { HeaderTitle = "Edit Device", IsSelected = true, CanClose = true });
            });
        }

        internal void SetLicence() {
            // The licence is looked up by device Type, so each subclass's Type decides the result.
            IsFullLicence = TurtleCwl.Instance.IsFull(Type);
        }

        internal override bool RemoveTabItem(TabItemViewModel tab) {
            // Before the configuration tab closes, an edit-mode write process that does not want
            // to write is stopped, so a pending write is left running. The configuration
            // controller is then disposed and cleared.
            if(tab.DesktopType == DesktopItemTypeEnum.Configuration){
                if(writeConfigurationProcess != null && writeConfigurationProcess is IConfigurationWithEditModeProcess && 
                   !((IConfigurationWithEditModeProcess)writeConfigurationProcess).WantToWriteConf){
                    writeConfigurationProcess.Stop();
                }
                this.Configuration.Dispose();
                this.Configuration = null;
            }
            return base.RemoveTabItem(tab);
        }

        internal void RemoveDevice() {
            // Removal is delegated to the shared container.
            ManageDeviceViewModelContainer.Instance.RemoveDevice(this);
        }

        /// <summary>
        /// Set new actual time from device.
        /// </summary>
        /// <param name="lastTimeReaded">Readed time from device</param>
        /// <param name="timeOfLastReading">Time of readed.</param>
        public void ActualizeTime(DateTime lastTimeReaded, DateTime timeOfLastReading) {
            // The first call creates and starts the timer. Later calls only resynchronise it with
            // the newly read device time and the moment of reading.
            if (deviceTimer == null) {
                deviceTimer = new DeviceDateTimeTimer(lastTimeReaded, timeOfLastReading);
                deviceTimer.NewTimeEvent += new DeviceDateTimeTimer.DeviceDateTimeTimerEventHandler(deviceTimer_NewTimeEvent);
                deviceTimer.Start();
            } else {
                deviceTimer.ActualizeLastTimeReaded(lastTimeReaded, timeOfLastReading);
            }
        }

        private DeviceDateTimeTimer deviceTimer;
        /// <summary>
        /// Runs on each timer tick and pushes the computed device time into Time.
        /// </summary>
        void deviceTimer_NewTimeEvent(object sender, DeviceDateTimeTimer.DeviceDateTimeTimerArgs e) {
            Time = e.Time;
        }
        
        /// <summary>
        /// Called for every non-null DeviceInfoData assignment. Derived classes can override it to
        /// notify further properties that depend on the device information.
        /// </summary>
        protected virtual void WasRefreshedDeviceInfoData(){
            OnPropertyChanged("FirmwareHex");
            OnPropertyChanged("Firmware");
            OnPropertyChanged("Fwx");
        }

        /// <summary>
        /// Logging text to file from comunication.
        /// </summary>
        /// <param name="text"></param>
        public void Logging(string text){
            // Writes only while communication logging is on. For example, with Desc "Boiler" and
            // text "abc", the line is "Device type: <Type>, desc: Boiler, abc".
            if (LoggingCommProgram.IsLogging) {
                string lText = string.Format("Device type: {0}, desc: {1}, {2}",
                                            this.Type, this.Desc, text);
                LoggingCommProgram.SaveTextToFile(lText);
            }
        }

        #region Download configuration process

        public void StartDownloadConfiguration() {
            // The flag is set before the process is created, so a repeated call while a download
            // is running does nothing.
            if (DownloadingConf == false) {
                this.DownloadingConf = true;
                    
                InitDownloadConfiguraionProcess();

                //Operations for receive created process from CommToService
                downloadConfigurationProcess.CompletedEvent += downloadConfigurationProcess_Completed;
                downloadConfigurationProcess.StoppedEvent += downloadConfigurationProcess_Stopped;

                // Progress is reported only by processes that implement IProgressPercentProcess;
                // for others the progress stays at 0.
                if (downloadConfigurationProcess is IProgressPercentProcess) {
                    (downloadConfigurationProcess as IProgressPercentProcess).ProgressPercentEvent += downloadConfigurationProcess_ProgressPercentEvent;
                }

                downloadConfigurationProcess.Start();
            }
        }

        /// <summary>
        /// Update progress of downloading configuration.
        /// </summary>
        private void downloadConfigurationProcess_ProgressPercentEvent(object sender, Operation.ProgressPercentEventArgs e) {
            this.DownloadingConfProgress = e.ProgressPercent;
        }

        /// <summary>
        /// Reset informations about downlaoding configuration.
        /// </summary>
        private void downloadConfigurationProcess_Stopped(object sender, ProccesStoppedEventArg e) {
            // The error text is appended only when the process stopped because of an error. A stop
            // without an error still posts the same warning with no detail.
            string lErrorMessage = "";
            if (e.StoppedByError == true) {
                lErrorMessage = new Exceptions.ExcExplorer(e.Error).UserMessage;
            }
            //Add new action into NotifyCentrum(inform about unsucessful downloading configuration).   
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning, "Download configuration is unsuccessful") {
                DeviceDesc = Desc,
                Description = "Download configuration is unsuccessful ." + lErrorMessage
            });

            //Reset progress reader. Reset flag.
            this.DownloadingConf = false;
            // Clearing the flag lets StartDownloadConfiguration run again.
            this.DownloadingConfProgress = 0;
        }

        /// <summary>
        /// Reset informations about downlaoding configuration.
        /// </summary>
        private void downloadConfigurationProcess_Completed(object sender, ProccesCompletedEventArg e) {
            // The derived class handles the downloaded data first, with no configuration tab
            // passed in. Only then are the flag and the progress reset and the success entry
            // posted.
            DownloadConfigurationCompleted(e, null);
            //Reset progress reader. Reset flag.
            this.DownloadingConf = false;
            this.DownloadingConfProgress = 0;

            //Add new action into NotifyCentrum(inform about correct downloading configuration).   
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Downloading configuration completed") {
                    DeviceDesc = Desc,
                    Description = "Downloading configuration was completed successful."
                });
        }

        internal abstract void InitDownloadConfiguraionProcess();

        internal abstract void DownloadConfigurationCompleted(ProccesCompletedEventArg processData, TabItemViewModel confTab);
        #endregion

        #region Write configuration process

        /// <summary>
        /// Serialises GoToConfigurationEditMode on this instance, so the check for an existing
        /// write process and the creation of a new one cannot interleave.
        /// </summary>
        private object lockerGoToEditMode = new object();
        protected void GoToConfigurationEditMode(Action<object> yesAction, Action<object> noAction) {
            lock (lockerGoToEditMode) {
            // If the service manager already holds a write process for this device, noAction is
            // called and nothing is created.
            if(!CommWithSerManager.Instance.HasWriteConfProcess(this)){

                InitWriteConfiguraionProcess();

                //Operation correct accept start edit configuration
                if (writeConfigurationProcess is IConfigurationWithEditModeProcess) {
                    (writeConfigurationProcess as IConfigurationWithEditModeProcess).StartEditedEvent += (sender1, e) => {
                        //New configuration was set to device
                        if (e.NewConf) { 
                            TabItemViewModel confTabTabItem = GetDesktopByType(DesktopItemTypeEnum.Configuration);
                            if(confTabTabItem != null){
                            confTabTabItem.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok,
                                "Configuration data was changed.",
                                "During you was watching configuration, somebody sets new configuration data to device . It will show new configuration data.");
                            }

                            DownloadConfigurationCompleted(GetEventArgsFromStartEdit(e), confTabTabItem);
                            writeConfigurationProcess.Stop();

                        } else {//If not same configuration, then is open configuration 
                            yesAction(null);
                        }
                    };
                }

                // The lambda captures yesAction and noAction so that the stopped handler can
                // answer the caller.
                writeConfigurationProcess.StoppedEvent += (sender1, e) => writeConfigurationProcess_StoppedEvent(sender1, e, yesAction, noAction);
                writeConfigurationProcess.CompletedEvent += writeConfigurationProcess_CompletedEvent;

                if (writeConfigurationProcess is IProgressPercentProcess) {
                    (writeConfigurationProcess as IProgressPercentProcess).ProgressPercentEvent += writeConfigurationProcess_ProgressPercentEvent; 
                }
                
                writeConfigurationProcess.Start();
                // Pauses 10 ms after starting while the lock is still held, so a concurrent caller
                // waits at least that long before its own check.
                System.Threading.Thread.Sleep(10);
            }else{
                noAction(null);
            }
            }
        }

        private  void writeConfigurationProcess_ProgressPercentEvent(object sender, Operation.ProgressPercentEventArgs e) {
            this.WritingConfProgress = e.ProgressPercent;
        }

        /// <summary>
        /// Posts the success entry, marks the device disconnected, and then lets the derived class
        /// reload the configuration view.
        /// </summary>
        private void writeConfigurationProcess_CompletedEvent(object source, ProccesCompletedEventArg e) {
            //Add new action into NotifyCentrum(inform about correct writting configuration).   
            NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Configuration was written successful.") {
                DeviceDesc = Desc
            });

            //Set disconnect
            IsConnect=false;
            //Reload page configuration
            WriteConfigurationCompleted(e);
        }

        /// <summary>
        /// Only stops caused by an error are handled; a normal stop does nothing here.
        /// </summary>
        private void writeConfigurationProcess_StoppedEvent(object sender, ProccesStoppedEventArg e, Action<object> yesAction, Action<object>noAction){
            if(e.StoppedByError){
                string errorMessage = new Exceptions.ExcExplorer(e.Error).UserMessage;
                    // A failure during the start-editing operation is ignored if the process is
                    // already in edit mode. Otherwise the user is warned and noAction is called.
                    if(writeConfigurationProcess.ActualOperation is IStartEditingOperation){
                    if (((IConfigurationWithEditModeProcess)writeConfigurationProcess).IsEditMode) { 
                        return;
                    }

                    //Add new action into NotifyCentrum(inform about unsucessful writting configuration).   
                    NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.warning, "Start editing configuration is unsuccessful") {
                        DeviceDesc = Desc,
                        Description = "Start editing configuration is unsuccessful. " + errorMessage
                    });
                    noAction(null);
                }else{
                    // An error in any other operation is shown as a dialog on the configuration
                    // tab, if that tab is open.
                    TabItemViewModel confTabTabItem = GetDesktopByType(DesktopItemTypeEnum.Configuration);
                    if(confTabTabItem != null){
                        confTabTabItem.Dialog = new DesktopDialogViewModel(DialogModeEnum.Ok, "Problem in writting configuration.", "TODO desc");
                    }
                }
            }
        }

        internal abstract void InitWriteConfiguraionProcess();

        /// <summary>
        /// Converts the start-edit result into the form DownloadConfigurationCompleted expects, for
        /// the reload case when NewConf is true.
        /// </summary>
        internal abstract ProccesCompletedEventArg GetEventArgsFromStartEdit(ProcessStartEditModeCompletedEventArgs eventArgs);

        internal abstract void WriteConfigurationCompleted(ProccesCompletedEventArg e);
        #endregion

        /// <summary>
        /// Stops the timer and both processes, whichever exist, before the base class disposes.
        /// </summary>
        public override void Dispose() {
            if(deviceTimer!=null){
                this.deviceTimer.Dispose();
            }
            if (downloadConfigurationProcess != null) {
                downloadConfigurationProcess.Stop(); 
            }
            if(writeConfigurationProcess != null){
                this.writeConfigurationProcess.Stop();
            }
            base.Dispose();
        }
    }
}
