/*
 * Keeps one view model per multi-logger device, shared by its input views and fed by repeated
 * NewDisplayData calls. The constructor stores the settings and calls load, which rebuilds the
 * inputs collection on the UI dispatcher while holding lockerInputs. Each NewDisplayData call
 * parses the raw bytes and compares configuration numbers, so it can either rebuild everything or
 * swap the configuration in place. It then passes the data to every input view and decodes the
 * DeviceState bits into the alarm and status properties. Commands and input erase requests leave
 * only through the internal delegates, each tagged with the device serial number from ToBCDInt.
 * Every loop over inputs takes lockerInputs, so it never sees a half-rebuilt collection.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Display.Models.MultiLogger;
using Melvitia.Display.MultiLoggers;
using Melvitia.Display.Resources;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.EventHandlers;
using EvdaVan.ConvertUtils;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Threading;
namespace Melvitia.Display.ViewModels.MultiLogger
{
    public class DeviceViewModel : SharedPropertiesViewModel
    {
        /// <summary>
        /// Raised with a WARN entry when a new configuration number comes with different channel
        /// settings or a time change, and the views are rebuilt.
        /// </summary>
        internal event LogMessageEventHandler LogMessageEvent;

        /// <summary>
        /// Stored on DeviceSettings, so the settings object and this view model always refer to the
        /// same configuration. The getter uses "as", so it returns null when the stored
        /// configuration is of another type.
        /// </summary>
        public Configuration.Types.Multilogger.ConfigurationMultiLogger Configuration
        {
            get { return DeviceSettings.Configuration as ConfigurationMultiLogger; }
            set { DeviceSettings.Configuration = value; }
        }
        public DeviceDisplaySettingsModel DeviceSettings { get; private set; }
        ObservableCollection<InputViewModel> inputs;
        public ObservableCollection<InputViewModel> Inputs { get { return inputs; } }


        string description;
        public string Description { get { return description; } set { description = value; OnPropertyChanged("Description"); } }

        /// <summary>
        /// Based on device time
        /// </summary>
        DateTime time;
        /// <summary>
        /// One instance is created in the constructor and handed to every InputViewModel.
        /// NewMinMaxTimeMarks updates it in place, so the inputs see new marks without being
        /// rebuilt.
        /// </summary>
        public MultiLoggerMinMaxTimeMarksModel MultiLoggerMinMaxTimeMarks { get; private set; }
        /// <summary>
        /// Written only by the DeviceDateTimeTimer event set up in refreshAState.
        /// </summary>
        public DateTime Time { get { return time; } set { time = value; OnPropertyChanged("Time"); } }

        byte ramOccupation;
        /// <summary>
        /// Receives the raw MemoryState byte of each reading unchanged.
        /// </summary>
        public byte RamOccupation { get { return ramOccupation; } set { ramOccupation = value; OnPropertyChanged("RamOccupation"); } }

        bool isLogging;
        public bool IsLogging { get { return isLogging; } set { isLogging = value; OnPropertyChanged("IsLogging"); } }

        bool isMemoryLimitAlarm;
        /// <summary>
        /// Raises PropertyChanged only when the value really changes, because refreshAState writes
        /// every flag on each reading.
        /// </summary>
        public bool IsMemoryLimitAlarm
        {
            get { return isMemoryLimitAlarm; }
            set
            {
                if (isMemoryLimitAlarm != value)
                {
                    isMemoryLimitAlarm = value;
                    OnPropertyChanged("IsMemoryLimitAlarm");
                }
            }
        }
        bool isConfigurationAlarm;
        public bool IsConfigurationAlarm
        {
            // Like the other three system alarms below, a real change also notifies IsSystemAlarm,
            // because that property has no field and bindings learn of it only through these
            // setters.
            get { return isConfigurationAlarm; }
            set
            {
                if (isConfigurationAlarm != value)
                {
                    isConfigurationAlarm = value;
                    OnPropertyChanged("IsConfigurationAlarm");
                    OnPropertyChanged("IsSystemAlarm");
                }
            }
        }
        bool isExternalPowerAlarm;
        public bool IsExternalPowerAlarm
        {
            get { return isExternalPowerAlarm; }
            set
            {
                if (isExternalPowerAlarm != value)
                {
                    isExternalPowerAlarm = value;
                    OnPropertyChanged("IsExternalPowerAlarm");
                    OnPropertyChanged("IsSystemAlarm");
                }
            }
        }
        bool isMeasuredErrorAlarm;
        public bool IsMeasuredErrorAlarm
        {
            get { return isMeasuredErrorAlarm; }
            set
            {
                if (isMeasuredErrorAlarm != value)
                {
                    isMeasuredErrorAlarm = value;
                    OnPropertyChanged("IsMeasuredErrorAlarm");
                    OnPropertyChanged("IsSystemAlarm");
                }
            }
        }
        bool isSelftestErrorAlarm;
        public bool IsSelftestErrorAlarm
        {
            get { return isSelftestErrorAlarm; }
            set
            {
                if (isSelftestErrorAlarm != value)
                {
                    isSelftestErrorAlarm = value;
                    OnPropertyChanged("IsSelftestErrorAlarm");
                    OnPropertyChanged("IsSystemAlarm");
                }
            }
        }
        public bool IsSystemAlarm
        {
            // True if any one of the four flags is set. For example, a reading with only bit 12
            // set gives IsConfigurationAlarm true, so this is true.
            get { return isMeasuredErrorAlarm || isExternalPowerAlarm || isConfigurationAlarm || isSelftestErrorAlarm; }
        }

        bool selftestError;
        /// <summary>
        /// Reads the same DeviceState bit 10 as IsSelftestErrorAlarm, but it notifies on every
        /// write, not only on a change.
        /// </summary>
        public bool SelftestError { get { return selftestError; } set { selftestError = value; OnPropertyChanged("SelftestError"); } }

        bool acousticAlarm;
        public bool IsAcousticAlarm { get { return acousticAlarm; } set { acousticAlarm = value; OnPropertyChanged("IsAcousticAlarm"); } }

        bool isRTCLowVoltage;
        public bool IsRTCLowVoltage { get { return isRTCLowVoltage; } set { isRTCLowVoltage = value; OnPropertyChanged("IsRTCLowVoltage"); } }

        bool alarmOut;
        public bool IsAlarmOut { get { return alarmOut; } set { alarmOut = value; OnPropertyChanged("IsAlarmOut"); } }

        bool isAlarm;
        /// <summary>
        /// Set from the reading's Alarm1 and Alarm2 words, not from DeviceState.
        /// </summary>
        public bool IsAlarm
        {
            get { return isAlarm; }
            set
            {
                if (isAlarm != value)
                {
                    isAlarm = value;
                    OnPropertyChanged("IsAlarm");
                }
            }
        }

        public bool IsVisbleDeactivate
        {
            // Computed from Configuration. Because of that, load and the in-place swap in
            // NewDisplayData notify it explicitly. It returns false until a configuration exists.
            get
            {
                if (Configuration == null)
                    return false;
                return ConfUtils.IsMultiloggerVisbleDeactivate(Configuration);
            }
        }
        public bool IsVisbleMute
        {
            get
            {
                if (Configuration == null)
                    return false;
                return ConfUtils.IsMultiloggerVisbleMute(Configuration);
            }
        }

        /// <summary>
        /// DeviceSettings, the marks model and lockerInputs must be assigned before load, because
        /// load uses all three. initCommands runs last.
        /// </summary>
        public DeviceViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel, ConfigurationMultiLogger deviceConf, DeviceDisplaySettingsModel deviceSettings)
            : base(aMainDispatcher, aDisplayModel, aGraphViewModel)
        {

            DeviceSettings = deviceSettings;
            MultiLoggerMinMaxTimeMarks = new MultiLoggerMinMaxTimeMarksModel();
            inputs = new ObservableCollection<InputViewModel>();
            lockerInputs = new object();
            load(deviceConf);
            initCommands();
        }

        #region Commands
        public System.Windows.Input.ICommand DeactivateMemoryAlarmCommand { get; private set; }
        public System.Windows.Input.ICommand MuteCommand { get; private set; }
        public System.Windows.Input.ICommand ResetMinMaxValuesCommand { get; private set; }
        public System.Windows.Input.ICommand ClearCounterCommand { get; private set; }

        /// <summary>
        /// True when an input of the configuration is a counter, so the clear-counter command is offered.
        /// </summary>
        public bool HasCounter
        {
            get { return Configuration != null && Configuration.Inputs.Exists(i => i.IsProbeCounter); }
        }

        /// <summary>
        /// Each command reads the serial number when it runs, so it uses the current configuration.
        /// It does nothing when no delegate is assigned.
        /// </summary>
        private void initCommands()
        {
            DeactivateMemoryAlarmCommand = new RelayCommand((o) =>
            {
                if (DeactivateMemoryAlarmDelegate != null)
                    DeactivateMemoryAlarmDelegate(this, new DeviceEventArgs(DeviceSettings.Configuration.SerialNumber.ToBCDInt()));
            });
            MuteCommand = new RelayCommand((o) =>
            {
                if (MuteDelegate != null)
                    MuteDelegate(this, new DeviceEventArgs(DeviceSettings.Configuration.SerialNumber.ToBCDInt()));
            });
            ClearCounterCommand = new RelayCommand((o) =>
            {
                if (ClearCounterDelegate != null)
                    ClearCounterDelegate(this, new DeviceEventArgs(DeviceSettings.Configuration.SerialNumber.ToBCDInt()));
            });
            ResetMinMaxValuesCommand = new RelayCommand((o) =>
            {
                if (EraseMinMaxValuesDelegate != null)
                    EraseMinMaxValuesDelegate(this, new EraseMinMaxValuesEventArgs(DeviceSettings.Configuration.SerialNumber.ToBCDInt(), new System.Collections.BitArray(16, true)));
            });
        }
        #endregion

        #region Events

        /// <summary>
        /// Assigned by the owner. When it is null, erase requests from the command and from the
        /// input views are dropped.
        /// </summary>
        internal EventHandler<EraseMinMaxValuesEventArgs> EraseMinMaxValuesDelegate;

        /// <summary>
        /// Raised after each reading while DeviceSettings.NeedMinMaxTimeMarks is true.
        /// NewMinMaxTimeMarks clears that flag, so the requests stop once marks arrive.
        /// </summary>
        internal EventHandler<DeviceEventArgs> RefreshMinMaxTimeMarkDelegate;

        internal EventHandler<DeviceEventArgs> DeactivateMemoryAlarmDelegate;

        internal EventHandler<DeviceEventArgs> MuteDelegate;

        internal EventHandler<DeviceEventArgs> ClearCounterDelegate;
        #endregion

        #region Methods

        /// <summary>
        /// Nconf is updated only here, so it always holds the number of the configuration the views
        /// were built from.
        /// </summary>
        private void load(ConfigurationMultiLogger deviceConf)
        {
            Configuration = deviceConf;
            Nconf = Configuration.ConfNumber;
            Description = Configuration.DeviceDescription;

            // Invoke runs synchronously on the UI thread, and the delegate holds lockerInputs
            // throughout. That keeps the ObservableCollection changes on the thread that owns
            // the bindings and blocks the other locked loops until the rebuild is done.
            mainDispatcher.Invoke((Action)delegate
            {
                lock (lockerInputs)
                {
                    foreach (InputViewModel oldInput in inputs)
                        oldInput.Dispose();
                    inputs.Clear();
                    int i = 0;
                    bool channelFind = false;
                    // An input gets a view only when a displayed, non-calculated channel belongs
                    // to it. The scan stops at the first match because the loop condition checks
                    // channelFind. For example, take input 2 with channels 5 (calculated) and 6
                    // (displayed, plain): channel 5 fails and channel 6 matches.
                    foreach (DeviceInput dInput in Configuration.Inputs)
                    {
                        i = 0;
                        channelFind = false;
                        // Inputs whose probe DataValue is 0 never get a view, whatever their
                        // channels.
                        if (dInput.Probe.DataValue != 0)
                        {
                            for (; i < Configuration.Channels.Count && !channelFind; i++)
                            {
                                channelFind = DeviceSettings.Channels.Contains(Configuration.Channels[i].Number) && Configuration.Channels[i].Input == dInput.Number
                                    && !ConfUtils.IsMultiloggerChannelCalculated(Configuration.Channels[i].Type.DataValue);
                            }
                            if (channelFind)
                            {
                                InputViewModel input = new InputViewModel(mainDispatcher, DisplayModel, GraphViewModel, DeviceSettings, dInput, MultiLoggerMinMaxTimeMarks);
                                // Forwards the input's erase request with the input as sender. The
                                // delegate is read when the event fires, not when the handler is
                                // attached.
                                input.EraseMinMaxValuesEvent += delegate(object sender, EraseMinMaxValuesEventArgs e)
                                {
                                    if (EraseMinMaxValuesDelegate != null)
                                        EraseMinMaxValuesDelegate(sender, e);
                                };
                                inputs.Add(input);
                            }
                        }
                    }
                    // A second pass adds at most one extra view, with a null input, if any
                    // displayed channel is calculated. Several calculated channels still produce a
                    // single view.
                    channelFind = false;
                    for (i = 0; !channelFind && i < Configuration.Channels.Count; i++)
                    {
                        channelFind = DeviceSettings.Channels.Contains(Configuration.Channels[i].Number)
                            && ConfUtils.IsMultiloggerChannelCalculated(Configuration.Channels[i].Type.DataValue);
                    }
                    if (channelFind)
                    {
                        InputViewModel input = new InputViewModel(mainDispatcher, DisplayModel, GraphViewModel, DeviceSettings, null, MultiLoggerMinMaxTimeMarks);
                        input.EraseMinMaxValuesEvent += delegate(object sender, EraseMinMaxValuesEventArgs e)
                        {
                            if (EraseMinMaxValuesDelegate != null)
                                EraseMinMaxValuesDelegate(sender, e);
                        };
                        inputs.Add(input);
                    }
                    // The tile flag comes from InputsAsDashBoard, keyed by input number. The
                    // null-input view uses the key 255.
                    foreach (InputViewModel input in inputs)
                    {
                        if (input.InputData != null)
                            input.IsDashBoardTile = DeviceSettings.InputsAsDashBoard.Contains(input.InputData.Number);
                        else
                            input.IsDashBoardTile = DeviceSettings.InputsAsDashBoard.Contains(255); //255 INput para device
                    }
                }
            });
            // Sent after the lock is released, so the handlers never run while the inputs are
            // locked.
            OnPropertyChanged("HasCounter");
            OnPropertyChanged("IsVisbleDeactivate");
            OnPropertyChanged("IsVisbleMute");
        }

        internal void ReDraw()
        {
            // Rebuilds from the current configuration. It does nothing when none is set.
            if (Configuration != null)
                load(Configuration);
        }

        internal void SetDashBoardTiles()
        {
            // The lock keeps load from replacing the collection while the inputs are being
            // switched. SetDashBoardLines and SetDashBoardGraphs below follow the same rule.
            lock (lockerInputs)
            {
                foreach (InputViewModel inputVM in inputs)
                {
                    inputVM.SetDashBoardTiles();
                }
            }
        }

        internal void SetDashBoardLines()
        {
            lock (lockerInputs)
            {
                foreach (InputViewModel inputVM in inputs)
                {
                    inputVM.SetDashBoardLines();
                }
            }
        }
        internal void SetDashBoardGraphs()
        {
            lock (lockerInputs)
            {
                foreach (InputViewModel inputVM in inputs)
                {
                    inputVM.SetDashBoardGraphs();
                }
            }
        }

        /// <summary>
        /// The in-place swap in NewDisplayData does not change this value. Later readings with the
        /// same new number therefore repeat the channel and time comparison.
        /// </summary>
        byte Nconf;
        object lockerInputs;
        /// <summary>
        /// Expects the actualValues bytes in the format that MeassuredData parses. The steps run in
        /// a fixed order: configuration check, input updates, device flags, then the min/max
        /// request.
        /// </summary>
        public void NewDisplayData(ConfigurationMultiLogger configuration, byte[] actualValues)
        {
            MeassuredData data = new MeassuredData(actualValues);
            if (Nconf != configuration.ConfNumber)
            {
                // A full reload happens only when channels or time differ, and the graph reloads
                // before the views are rebuilt. Otherwise the new configuration is only swapped
                // in, and the computed properties are notified.
                if (!Configuration.IsSameChannelsSettings(configuration) || configuration.IsTimeChanged)
                {
                    GraphViewModel.ReLoadByDevice(this);
                    load(configuration);
                    if (LogMessageEvent!=null)
                    {
                        // The serial number is formatted through a FourBytesType cast. The text
                        // "null" is used when the serial number is missing.
                        String message = String.Format(StrLocal.LogMessageEvent1, configuration.SerialNumber != null? ((Melvitia.Types.FourBytesType)configuration.SerialNumber).ToString() :"null");
                        LogMessageEvent(this, new LogMessageEventArgs(ServiceUtils.LogTypeEnum.Warning, message,null));
                    }

                }
                else
                {
                    Configuration = configuration;
                    OnPropertyChanged("HasCounter");
                    OnPropertyChanged("IsVisbleDeactivate");
                    OnPropertyChanged("IsVisbleMute");
                }
            }
            // Each input updates from the same parsed reading, under the lock that load also
            // takes.
            lock (lockerInputs)
            {
                foreach (InputViewModel inputVM in inputs)
                    inputVM.NewDisplayData(data);
            }
            // For example, Alarm1 = 0 and Alarm2 = 4 gives true. Both zero gives false.
            IsAlarm = data.Alarm1 != 0 || data.Alarm2 != 0;

            refreshAState(data);
            if (DeviceSettings.NeedMinMaxTimeMarks && RefreshMinMaxTimeMarkDelegate != null)
                RefreshMinMaxTimeMarkDelegate(this, new DeviceEventArgs(DeviceSettings.Configuration.SerialNumber.ToBCDInt()));
        }
        DeviceDateTimeTimer deviceTimer;
        /// <summary>
        /// Maps DeviceState bits to flags. For example, a state with only bits 7 and 13 set gives
        /// IsLogging and IsMemoryLimitAlarm true and every other flag false.
        /// </summary>
        private void refreshAState(MeassuredData meassuredData)
        {
            // The timer is created lazily, because the device time is known only after the first
            // reading. It is seeded with that time and the local clock, and later readings
            // resynchronize it.
            if (deviceTimer == null)
            {
                deviceTimer = new DeviceDateTimeTimer(meassuredData.Time, DateTime.Now);
                deviceTimer.NewTimeEvent += delegate(Object sender, DeviceDateTimeTimer.DeviceDateTimeTimerArgs e) { Time =e.Time; };
                deviceTimer.Start();
            }
            else
            {
                deviceTimer.ActualizeLastTimeReaded(meassuredData.Time, DateTime.Now);
            }
            IsRTCLowVoltage = Numerics.GetBit(meassuredData.DeviceState, 8);
            RamOccupation = meassuredData.MemoryState;
            IsAcousticAlarm = Numerics.GetBit(meassuredData.DeviceState, 15);
            IsAlarmOut = Numerics.GetBit(meassuredData.DeviceState, 14);
            SelftestError = Numerics.GetBit(meassuredData.DeviceState, 10);
            IsExternalPowerAlarm = Numerics.GetBit(meassuredData.DeviceState, 9);
            IsSelftestErrorAlarm = Numerics.GetBit(meassuredData.DeviceState, 10);
            IsMeasuredErrorAlarm = Numerics.GetBit(meassuredData.DeviceState, 11);
            IsConfigurationAlarm = Numerics.GetBit(meassuredData.DeviceState, 12);
            IsMemoryLimitAlarm = Numerics.GetBit(meassuredData.DeviceState, 13);
            IsLogging = Numerics.GetBit(meassuredData.DeviceState, 7);
        }

        public void NewMinMaxTimeMarks(MultiLoggerMinMaxTimeMarksModel aMultiLoggerMinMaxTimeMarksModel)
        {
            // The shared model is updated in place, so every InputViewModel built with it sees the
            // new marks. Clearing the flag stops further refresh requests.
            MultiLoggerMinMaxTimeMarks.UpdateMinMaxMarksValue(aMultiLoggerMinMaxTimeMarksModel);
            DeviceSettings.NeedMinMaxTimeMarks = false;
        }

        internal void Refresh()
        {
            // Takes the lock for the same reason as the dashboard methods.
            lock (lockerInputs)
            {
                foreach (InputViewModel inputVM in inputs)
                {
                    inputVM.Refresh();
                }
            }
        }
        #endregion

        #region IDisposable

        bool isDisposed = false;
        /// <summary>
        /// Managed objects are released only when disposing is true. The finalizer passes false, so
        /// it touches nothing. isDisposed makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    foreach (InputViewModel inputVM in inputs)
                        inputVM.Dispose();
                    if(deviceTimer!=null)
                        deviceTimer.Dispose();
                }
            }
            isDisposed = true;
        }

        public override void Dispose()
        {
            // Suppressing finalization after a full dispose keeps the finalizer from running on an
            // object that is already released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // This finalizer is called when Garbage collection accidentally misses
        // the Dispose method. You must not dispose of anything.
        ~DeviceViewModel()
        {
            Dispose(false);
        }

        #endregion
    }
}
