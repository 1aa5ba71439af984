/*
 * Drives the monitoring view of one multi-channel logger by turning configurations and
 * current-measurement responses into per-channel view models, device status flags and min/max time
 * marks. Initialization creates the min/max marks and an empty channel collection. Load then adds
 * or removes derived humidity and comfort channels in the configuration and builds a
 * ULoggerChannelViewModel for each selected, measuring channel. Each NewDisplayData call checks
 * the configuration number, decodes the sample, lets every channel compute and show its values,
 * updates min/max times and finally reads the status word. Every walk over the channels takes
 * lockerChannels, and changes to the collection itself run on the main dispatcher.
 */
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Display.Models;
using Melvitia.Display.ViewModels.Graphs;
using Melvitia.Display.ViewModels.RSLogger;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.ServiceUtils;
using Melvitia.ServiceUtils.EventHandlers;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
namespace Melvitia.Display.ViewModels.ULogger
{
    /// <summary>
    /// Members such as Configuration, IsAlarm, ReDraw, MinMaxTimeDeviceMarks,
    /// DeviceCurrentMeasuredData and mainDispatcher are inherited from DeviceViewModel, and this
    /// class fills them with logger data.
    /// </summary>
    public class ULoggerViewModel : DeviceViewModel
    {
        #region ATTRIBUTES /////////////////////////////////////////////////////////////////////

        private bool isDashBoardTile;
        /// <summary>
        /// Enumerate only under lockerChannels, because Load and Clear rebuild the collection, and
        /// change it only through the main dispatcher, because the view is bound to it.
        /// </summary>
        private ObservableCollection<ULoggerChannelViewModel> channels;
        /// <summary>
        /// Holds the selection of derived quantities. Load reads it lazily from DisplayModel the
        /// first time it is null, and SetSpecialSettings replaces it.
        /// </summary>
        private TempUnitAndCompQuantitySettings tempUnitAndCompQuantitySettings;
        /// <summary>
        /// Configuration number recorded by Load. NewDisplayData compares each incoming ConfNumber
        /// with it to detect a changed configuration.
        /// </summary>
        private byte nconf;

        #region Status

        /// <summary>
        /// Device clock value as pushed by deviceTimer, not the PC clock.
        /// </summary>
        private DateTime time;
        private byte ramOccupation;
        private byte batteryCapacity;
        private bool isMeasuredErrorAlarm;
        private bool isExternalPowerAlarm;
        private bool isConfigurationAlarm;
        private bool isMemoryLimitAlarm;

        private bool isAlarmOut;
        
        private bool isAcousticAlarm;
        private bool isLogging;
        private bool isRTCLowVoltage;
        private bool lowBattery;
        private bool isLEDSignaling;

        /// <summary>
        /// Created by the first status refresh and resynchronised on every later one. Its
        /// NewTimeEvent feeds Time.
        /// </summary>
        private DeviceDateTimeTimer deviceTimer;

        /// <summary>
        /// Serialises enumeration of channels against Load and Clear. IsDashBoardTile, Refresh and
        /// the dashboard methods all take it before looping.
        /// </summary>
        private object lockerChannels = new object();

        #endregion Status

        #endregion ATTRIBUTES ///////////////////////////////////////////////////////////////////

        #region EVENTS /////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Raised only when a new configuration arrives with different channel settings. The
        /// message carries the serial number, or the text "null" when there is none.
        /// </summary>
        internal event LogMessageEventHandler LogMessageEvent;

        #endregion EVENTS //////////////////////////////////////////////////////////////////////

        #region PROPERTIES /////////////////////////////////////////////////////////////////////

        public override CommonData VisionDeviceData
        {
            get
            {
                return DisplayModel.VisionData.ULoggerData;
            }
        }

        /// <summary>
        /// Null when the device settings hold no configuration or a configuration of another type,
        /// which is why HasRecord and the visibility properties test it first.
        /// </summary>
        internal ConfigurationULogger ULoggerConfiguration
        {
            get { return this.DeviceSettings.Configuration as ConfigurationULogger; }
        }

        /// <summary>
        /// Current multichannel value that is inside this ViewModel.
        /// Getter.
        /// </summary>
        public ULoggerCurrentMeasuredDataDecoded ULoggerCurrentMeassuredData
        {
            get
            {
                // SetDeviceCurrentMeasuredData assigns a ULoggerCurrentMeasuredDataDecoded, so
                // once that call has run this cast returns that object.
                return this.DeviceCurrentMeasuredData as ULoggerCurrentMeasuredDataDecoded;
            }
        }

        public ObservableCollection<ULoggerChannelViewModel> Channels
        {
            get { return this.channels; }
            // The private setter still raises a change, so the new collection created in
            // Initialization reaches the bindings.
            private set
            {
                this.channels = value;
                this.OnPropertyChanged("Channels");
            }
        }

        public bool IsDashBoardTile
        {
            get
            {
                return this.isDashBoardTile;
            }

            // Pushes the tile mode to every channel under the lock so that all channels share the
            // device's layout. The change notification fires even when the value is unchanged.
            set
            {
                this.isDashBoardTile = value;
                this.OnPropertyChanged("IsDashBoardTile");

                lock (this.lockerChannels)
                {
                    foreach (ULoggerChannelViewModel channel in this.channels)
                    {
                        channel.IsDashBoardTile = value; 
                    }
                }
            }
        }

        public DateTime Time
        {
            get { return this.time; }
            set
            {
                this.time = value;
                this.OnPropertyChanged("Time");
            }
        }

        public byte RamOccupation
        {
            get { return this.ramOccupation; }

            set
            {
                this.ramOccupation = value;
                this.OnPropertyChanged("RamOccupation");
            }
        }

        public bool IsLogging
        {
            get { return this.isLogging; }

            set
            {
                this.isLogging = value;
                this.OnPropertyChanged("IsLogging");
            }
        }

        public bool IsMemoryLimitAlarm
        {
            get { return this.isMemoryLimitAlarm; }

            set
            {
                // Raises a change only on a real transition. Unlike the three flags below, it does
                // not take part in IsSystemAlarm.
                if (this.isMemoryLimitAlarm != value)
                {
                    this.isMemoryLimitAlarm = value;
                    this.OnPropertyChanged("IsMemoryLimitAlarm");
                }
            }
        }

        public bool IsConfigurationAlarm
        {
            get { return this.isConfigurationAlarm; }

            set
            {
                // Each of the three system-alarm setters also raises IsSystemAlarm, because that
                // property has no field of its own and bindings would not refresh otherwise.
                if (this.isConfigurationAlarm != value)
                {
                    this.isConfigurationAlarm = value;
                    this.OnPropertyChanged("IsConfigurationAlarm");
                    this.OnPropertyChanged("IsSystemAlarm");
                }
            }
        }

        public bool IsExternalPowerAlarm
        {
            get { return this.isExternalPowerAlarm; }

            set
            {
                if (this.isExternalPowerAlarm != value)
                {
                    this.isExternalPowerAlarm = value;
                    this.OnPropertyChanged("IsExternalPowerAlarm");
                    this.OnPropertyChanged("IsSystemAlarm");
                }
            }
        }

        public bool IsMeasuredErrorAlarm
        {
            get { return this.isMeasuredErrorAlarm; }

            set
            {
                if (this.isMeasuredErrorAlarm != value)
                {
                    this.isMeasuredErrorAlarm = value;
                    this.OnPropertyChanged("IsMeasuredErrorAlarm");
                    this.OnPropertyChanged("IsSystemAlarm");
                }
            }
        }

        /// <summary>
        /// Combines the measured-error, external-power and configuration alarms with a
        /// non-short-circuit OR. Memory limit and low battery stay outside this property and only
        /// reach IsAlarm in RefreshAState. For example, an external-power alarm alone gives true.
        /// </summary>
        public bool IsSystemAlarm
        {
            get
            {
                return
                    this.isMeasuredErrorAlarm |
                    this.isExternalPowerAlarm |
                    this.isConfigurationAlarm;
            }
        }

        public bool IsAcousticAlarm
        {
            get { return this.isAcousticAlarm; }

            set
            {
                this.isAcousticAlarm = value;
                this.OnPropertyChanged("IsAcousticAlarm");
            }
        }

        public bool IsRTCLowVoltage
        {
            get { return this.isRTCLowVoltage; }

            set
            {
                this.isRTCLowVoltage = value;
                this.OnPropertyChanged("IsRTCLowVoltage");
            }
        }

        public bool IsAlarmOut
        {
            get { return this.isAlarmOut; }

            set
            {
                this.isAlarmOut = value;
                this.OnPropertyChanged("IsAlarmOut");
            }
        }

        public bool LowBattery
        {
            get { return this.lowBattery; }

            set
            {
                this.lowBattery = value;
                this.OnPropertyChanged("LowBattery");
            }
        }

        public byte BatteryCapacity
        {
            get { return this.batteryCapacity; }

            set
            {
                this.batteryCapacity = value;
                this.OnPropertyChanged("BatteryCapacity");
            }
        }

        public bool IsLEDSignaling
        {
            get { return this.isLEDSignaling; }

            set
            {
                this.isLEDSignaling = value;
                this.OnPropertyChanged("IsLEDSignaling");
            }
        }

        public bool HasRecord
        {
            get
            {
                // True when no configuration is loaded or when DevKind is not hd35at_t1d, so the
                // missing-configuration case defaults to showing records.
                return (this.ULoggerConfiguration == null) || (this.ULoggerConfiguration.DevKind != (int)SubtypeENUM.hd35at_t1d);
            }
        }

        public override bool IsVisbleDeactivate
        {
            get
            {
                // With no configuration the deactivate and mute controls stay hidden instead of
                // querying ConfUtils with null.
                if (this.ULoggerConfiguration == null)
                {
                    return false;
                }
                return ConfUtils.IsUloggerVisbleDeactivate(this.ULoggerConfiguration);
            }
        }

        public override bool IsVisbleMute
        {
            get
            {
                if (this.ULoggerConfiguration == null)
                {
                    return false;
                }
                return ConfUtils.IsUloggerVisbleMute(this.ULoggerConfiguration);
            }
        }

        #endregion PROPERTIES ///////////////////////////////////////////////////////////////////

        #region CONSTRUCTOR ////////////////////////////////////////////////////////////////////

        public ULoggerViewModel(Dispatcher aMainDispatcher,
                              DisplayModel aDisplayModel,
                              GraphViewModel aGraphViewModel,
                              DeviceDisplaySettingsModel deviceSettings)
            : base(aMainDispatcher, aDisplayModel, aGraphViewModel, deviceSettings)
        {
        }

        #endregion CONSTRUCTOR /////////////////////////////////////////////////////////////////

        #region METHODS ////////////////////////////////////////////////////////////////////////
        
        /// <summary>
        /// Current ViewModels that is inside this ViewModel.
        /// </summary>
        /// <returns>List of ViewModels.</returns>
        public override List<ChannelViewModel> GetChannels()
        {
            // Returns a new list, so callers can enumerate it freely. It is built from Channels
            // without taking lockerChannels.
            return this.Channels.ToList<ChannelViewModel>();
        }

        /// <summary>
        /// Handles one measurement response, and the order matters: configuration check, decoding,
        /// per-channel computation, min/max marks, then RefreshAState. RefreshAState must come
        /// after IsAlarm is set from Alarm1 and Alarm2, because it only ORs more causes into that
        /// value.
        /// </summary>
        public override void NewDisplayData(Configuration configuration, IReadCurrentMeasuredResponseData currentMeasuredData, DateTime valuePCTime)
        {
            #region initialize

            // deleguje to na channels
            ConfigurationULogger ulogConfiguration = configuration as ConfigurationULogger;
            ULoggerReadCurrentMeasuredDataResponseData ulogCurrentMeasuredData = currentMeasuredData as ULoggerReadCurrentMeasuredDataResponseData;

            #endregion

            #region Conf unchanged

            // A changed ConfNumber by itself does not rebuild the view. Only when
            // IsSameChannelsSettings reports different channel settings is the view redrawn and a
            // log message raised, and the new configuration is stored either way. Example: nconf
            // 3, incoming 4 with identical channels gives a replaced Configuration, no ReDraw and
            // no message.
            if (this.nconf != ulogConfiguration.ConfNumber)
            {
                if (!this.ULoggerConfiguration.IsSameChannelsSettings(ulogConfiguration))
                {
                    this.Configuration = ulogConfiguration;

                    // nacte se konfigurace + uspesne se zkontrovala
                    this.ReDraw();

                    if (this.LogMessageEvent != null)
                    {
                        string message = string.Format(StrLocal.LogMessageEvent1, ulogConfiguration.SerialNumber != null ? ulogConfiguration.SerialNumber.ToString() : "null");
                        this.LogMessageEvent(this, new LogMessageEventArgs(LogTypeEnum.Message, message));
                    }
                }

                this.Configuration = ulogConfiguration;
            }

            #endregion Conf unchanged

            #region logger Data
            
            // Decodes the raw response together with the PC receive time before the channel loop,
            // so each channel works from this sample.
            this.ULoggerCurrentMeassuredData.ComputeValues(ulogCurrentMeasuredData, valuePCTime);

            lock (this.lockerChannels)
            {
                foreach (ULoggerChannelViewModel channel in this.Channels)
                {
                    // Computed values are produced before NewDisplayData on the same channel, so
                    // the display step sees the values for this sample.
                    channel.ComputeComputedValues(valuePCTime);

                    channel.NewDisplayData();
                }
            }

            // Channel alarms set IsAlarm here. RefreshAState then adds status causes and never
            // clears this result, so either source alone raises the alarm.
            this.IsAlarm = ulogCurrentMeasuredData.Alarm1 != 0 || ulogCurrentMeasuredData.Alarm2 != 0;

            // Basic-variant responses skip the min/max time update, so the existing marks stay as
            // they were.
            if (!ulogCurrentMeasuredData.IsBasicVariantOnly)
            {
                // i is the channel number from 1 to 8 that the marks model expects, and j is the
                // zero-based index into ClrTimes, MaxTimes and MinTimes; channel 3, for example,
                // reads index 2. The count matches the 8 slots created in Initialization.
                for (int i = 1; i <= 8; i++)
                {
                    int j = i - 1;
                    DateTime clrTime = EvdaVan.ConvertUtils.DateTimeUtils.BytesToDateTime(ulogCurrentMeasuredData.ClrTimes[j], 0);
                    DateTime maxTime = EvdaVan.ConvertUtils.DateTimeUtils.BytesToDateTime(ulogCurrentMeasuredData.MaxTimes[j], 0);
                    DateTime minTime = EvdaVan.ConvertUtils.DateTimeUtils.BytesToDateTime(ulogCurrentMeasuredData.MinTimes[j], 0);
                    this.MinMaxTimeDeviceMarks.UpdateMinMaxMarksValueChannel(i, clrTime, minTime, maxTime);
                }
            }

            this.RefreshAState(ulogCurrentMeasuredData);

            #endregion logger Data
        }

        /// <summary>
        /// Copies the device clock, battery and memory percentages and the AState bit flags into
        /// properties. It then sets IsAlarm to its current value ORed with IsSystemAlarm,
        /// IsMemoryLimitAlarm and LowBattery. Example: no channel alarm, but bit 9 set, gives
        /// IsAlarm true.
        /// </summary>
        private void RefreshAState(ULoggerReadCurrentMeasuredDataResponseData uloggerCurrentMeasuredData)
        {
            DateTime newValue = EvdaVan.ConvertUtils.DateTimeUtils.BytesToDateTime(uloggerCurrentMeasuredData.ATime, 0);
            // The first response creates and starts the timer with the device time paired with the
            // PC time. Later responses only resynchronise it, so one timer and one handler exist
            // for the life of the view model.
            if (this.deviceTimer == null)
            {
                this.deviceTimer = new DeviceDateTimeTimer(newValue, DateTime.Now);
                this.deviceTimer.NewTimeEvent += delegate(object sender, DeviceDateTimeTimer.DeviceDateTimeTimerArgs e)
                {
                    this.Time = e.Time;
                };
                this.deviceTimer.Start();
            }
            else
            {
                this.deviceTimer.ActualizeLastTimeReaded(newValue, DateTime.Now);
            }

            this.IsRTCLowVoltage = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 8);

            this.IsAcousticAlarm = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 4);
            this.IsAlarmOut = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 5);

            this.BatteryCapacity = uloggerCurrentMeasuredData.BattP;
            this.LowBattery = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 9);

            // The three system-alarm bits are written before IsSystemAlarm is read at the end of
            // this method, so that read reflects this response.
            this.IsExternalPowerAlarm = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 10);
            this.IsMeasuredErrorAlarm = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 11);
            this.IsConfigurationAlarm = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 12);

            this.RamOccupation = uloggerCurrentMeasuredData.MemOccP;
            this.IsMemoryLimitAlarm = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 13);

            this.IsLEDSignaling = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 15);
            this.IsLogging = Numerics.GetBit(uloggerCurrentMeasuredData.AState, 7);

            // na zaver AState, ty na prijmu se nezmeni, ale na vystupu ano v zavislosti na predchozich hodnotach
            this.IsAlarm = this.IsAlarm || this.IsSystemAlarm || this.IsMemoryLimitAlarm || this.LowBattery;
        }

        /// <summary>
        /// Disposes each channel view model, then empties the collection on the main dispatcher
        /// because the view is bound to it. Invoke waits for completion, so the collection is empty
        /// when Clear returns. The lock is held throughout, so no refresh enumerates a half-cleared
        /// collection.
        /// </summary>
        protected override void Clear()
        {
            lock (this.lockerChannels)
            {
                foreach (ULoggerChannelViewModel channel in this.channels)
                {
                    channel.Dispose();
                }

                this.mainDispatcher.Invoke((Action)(() => this.channels.Clear()));
            }
        }

        /// <summary>
        /// ViewModel initialization.
        /// </summary>
        protected override void Initialization()
        {
            // Eight marks slots, matching the eight channels read from the min/max time arrays in
            // NewDisplayData.
            this.MinMaxTimeDeviceMarks = new MinMaxTimeMarksDeviceModel(8);
            this.Channels = new ObservableCollection<ULoggerChannelViewModel>();

            // Resets min/max on all eight channels at once by sending a BitArray of eight set bits
            // and the serial number as a BCD integer. Nothing happens when no
            // EraseMinMaxValuesDelegate is attached.
            this.ResetMinMaxValuesCommand = new RelayCommand(o =>
            {
                if (this.EraseMinMaxValuesDelegate != null)
                {
                    this.EraseMinMaxValuesDelegate(this, new EraseMinMaxValuesEventArgs(this.DeviceSettings.Configuration.SerialNumber.ToBCDInt(), new System.Collections.BitArray(8, true)));
                }
            });
        }

        /// <summary>
        /// Reloads the derived-quantity selection from DisplayModel and redraws. Without this call
        /// Load keeps using the selection it read first.
        /// </summary>
        internal void SetSpecialSettings()
        {
            this.tempUnitAndCompQuantitySettings = this.DisplayModel.UloggerTempUnitAndCompQuantitySettings;
            this.ReDraw();
        }

        /// <summary>
        /// Records the configuration number, syncs the derived channels in the configuration with
        /// the selected quantities, then creates the channel view models. It depends on
        /// Initialization having created Channels and MinMaxTimeDeviceMarks.
        /// </summary>
        protected override void Load()
        {
            this.nconf = this.ULoggerConfiguration.ConfNumber;

            // prida vypocitane velicieny
            if (ConfUtils.HasUloggerComputedValues(this.ULoggerConfiguration))
            {
                #region a humidity gram per kilogram

                // Read lazily so that a selection already set by SetSpecialSettings is kept.
                if (this.tempUnitAndCompQuantitySettings == null)
                {
                    this.tempUnitAndCompQuantitySettings = this.DisplayModel.UloggerTempUnitAndCompQuantitySettings;
                }

                // Every derived-quantity block follows the same rule. If the quantity is selected
                // and no channel of its type exists, a channel with a fixed number from 9 to 13 is
                // appended; if it is deselected, that channel is removed. The existence check
                // keeps repeated Loads from adding duplicates. When HasUloggerComputedValues is
                // false none of these blocks run, so derived channels already in the configuration
                // stay.
                if (this.tempUnitAndCompQuantitySettings.ComputedQuantities.Exists(i => i == ComputedQuantitiesEnum.Humidity))
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.AbsoluteHumidity);
                    if (channel == null)
                    {
                        channel = new ChannelULogger(this.ULoggerConfiguration)
                        {
                            Number = 9,
                            PhysicalUnit = "g/m3",
                            Type = ChannelTypeEnum.AbsoluteHumidity,
                            Description = StrLocal.AbsoluteHumidityStr
                        };

                        this.ULoggerConfiguration.Channels.Add(channel);
                    }
                }
                else
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.AbsoluteHumidity);
                    if (channel != null)
                    {
                        this.ULoggerConfiguration.Channels.Remove(channel);
                    }
                }

                #endregion a humidity gram per kilogram

                #region m humidity gram per kilogram

                // Specific humidity uses channel number 10.
                if (this.tempUnitAndCompQuantitySettings.ComputedQuantities.Exists(i => i == ComputedQuantitiesEnum.SpecificHumidity))
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.SpecificHumidity);
                    if (channel == null)
                    {
                        channel = new ChannelULogger(this.ULoggerConfiguration)
                        {
                            Number = 10,
                            PhysicalUnit = "g/Kg",
                            Type = ChannelTypeEnum.SpecificHumidity,
                            Description = StrLocal.SpecificHumidityStr
                        };

                        this.ULoggerConfiguration.Channels.Add(channel);
                    }
                }
                else
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.SpecificHumidity);
                    if (channel != null)
                    {
                        this.ULoggerConfiguration.Channels.Remove(channel);
                    }
                }

                #endregion m humidity gram per kilogram

                #region d humidity gram per kilogram

                // Mix ratio uses number 11 and the same "g/Kg" unit string as specific humidity.
                if (this.tempUnitAndCompQuantitySettings.ComputedQuantities.Exists(i => i == ComputedQuantitiesEnum.MixRatio))
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.MixRatio);
                    if (channel == null)
                    {
                        channel = new ChannelULogger(this.ULoggerConfiguration)
                        {
                            Number = 11,
                            PhysicalUnit = "g/Kg",
                            Type = ChannelTypeEnum.MixRatio,
                            Description = StrLocal.MixRatioStr
                        };

                        this.ULoggerConfiguration.Channels.Add(channel);
                    }
                }
                else
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.MixRatio);
                    if (channel != null)
                    {
                        this.ULoggerConfiguration.Channels.Remove(channel);
                    }
                }

                #endregion d humidity gram per kilogram

                #region enthalpy kiloJoule per kilogram

                // Specific enthalpy uses number 12 and is reported in kJ/kg.
                if (this.tempUnitAndCompQuantitySettings.ComputedQuantities.Exists(i => i == ComputedQuantitiesEnum.SpecificEnthalpy))
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.SpecificEnthalpy);
                    if (channel == null)
                    {
                        channel = new ChannelULogger(this.ULoggerConfiguration)
                        {
                            Number = 12,
                            PhysicalUnit = "kJ/kg",
                            Type = ChannelTypeEnum.SpecificEnthalpy,
                            Description = StrLocal.SpecificEnthalpyStr
                        };

                        this.ULoggerConfiguration.Channels.Add(channel);
                    }
                }
                else
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.SpecificEnthalpy);
                    if (channel != null)
                    {
                        this.ULoggerConfiguration.Channels.Remove(channel);
                    }
                }

                #endregion enthalpy kiloJoule per kilogram

                #region humidex

                // Humidex uses number 13 and is reported in °C.
                if (this.tempUnitAndCompQuantitySettings.ComputedQuantities.Exists(i => i == ComputedQuantitiesEnum.Humidex))
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.Humidex);
                    if (channel == null)
                    {
                        channel = new ChannelULogger(this.ULoggerConfiguration)
                        {
                            Number = 13,
                            PhysicalUnit = "°C",
                            Type = ChannelTypeEnum.Humidex,
                            Description = StrLocal.HumidexStr
                        };

                        this.ULoggerConfiguration.Channels.Add(channel);
                    }
                }
                else
                {
                    ChannelULogger channel = this.ULoggerConfiguration.Channels.FirstOrDefault(ch => ch.Type == ChannelTypeEnum.Humidex);
                    if (channel != null)
                    {
                        this.ULoggerConfiguration.Channels.Remove(channel);
                    }
                }

                #endregion humidex
            }

            lock (this.lockerChannels)
            {
                // Channel view models are built on the main dispatcher because Channels is bound
                // to the view. Invoke blocks, so the collection is complete when Load returns.
                this.mainDispatcher.Invoke(new System.Action(() =>
                {
                    foreach (ChannelULogger channelConfiguration in this.ULoggerConfiguration.Channels)
                    {
                        // Grms channels are skipped only for the hd35at_t1d kind and are kept for
                        // every other kind.
                        if (this.ULoggerConfiguration.DevKind == (int)SubtypeENUM.hd35at_t1d)
                        {
                            if (channelConfiguration.Type == ChannelTypeEnum.Grms)
                            {
                                continue;
                            }
                        }

                        // A channel gets a view model only when the display settings select its
                        // number and it is measuring. Derived channels 9 to 13 therefore also need
                        // their numbers in DeviceSettings.Channels to appear.
                        if (this.DeviceSettings.Channels.Contains(channelConfiguration.Number) && channelConfiguration.Measuring)
                        {
                            ULoggerChannelViewModel channel = new ULoggerChannelViewModel(
                                this.mainDispatcher,
                                this.DisplayModel,
                                this.GraphViewModel,
                                this.DeviceSettings,
                                channelConfiguration,
                                this.DeviceCurrentMeasuredData.GetChannelByNumber(channelConfiguration.Number),
                                this.MinMaxTimeDeviceMarks.GetMinMaxTimeMarksChannel(channelConfiguration.Number));

                            // Forwards a channel's erase request to EraseMinMaxValuesDelegate
                            // unchanged, keeping the channel as sender, and only when a delegate
                            // is attached.
                            channel.EraseMinMaxValuesEvent += delegate(object sender, EraseMinMaxValuesEventArgs e)
                            {
                                if (this.EraseMinMaxValuesDelegate != null)
                                {
                                    this.EraseMinMaxValuesDelegate(sender, e);
                                }
                            };

                            this.Channels.Add(channel);

                            // Lets a channel ask for another channel's decoded data by number,
                            // which the handler below answers.
                            channel.NeedDataFromChannelByNumberEvent += new EventHandler<NeedDataFromChannelByNumberEventArg>(this.uLoggerChannelViewModel_NeedDataFromChannelByNumberEvent);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Answers synchronously by looking up e.Number in DeviceCurrentMeasuredData and writing
        /// the result into the requesting channel's NeededDataFromChannelByNumber. Senders of any
        /// other type are ignored.
        /// </summary>
        void uLoggerChannelViewModel_NeedDataFromChannelByNumberEvent(object sender, NeedDataFromChannelByNumberEventArg e)
        {
            if (sender is ULoggerChannelViewModel)
            {
                (sender as ULoggerChannelViewModel).NeededDataFromChannelByNumber = DeviceCurrentMeasuredData.GetChannelByNumber(e.Number);
            }
        }

        protected override void SetDeviceCurrentMeasuredData()
        {
            // Creates the decoded-data object that ULoggerCurrentMeassuredData casts back and from
            // which Load takes each channel's data by number.
            this.DeviceCurrentMeasuredData = new ULoggerCurrentMeasuredDataDecoded();
        }

        /// <summary>
        /// Refresh of the ViewModel.
        /// </summary>
        internal override void Refresh()
        {
            // Re-shows each channel's current values under the lock without decoding anything new.
            lock (this.lockerChannels)
            {
                foreach (ULoggerChannelViewModel channel in this.channels)
                {
                    channel.ShowValues();
                }
            }
        }

        internal override void SetDashBoardTiles()
        {
            // The IsDashBoardTile setter pushes tile mode to all channels.
            this.IsDashBoardTile = true;
        }

        internal override void SetDashBoardLines()
        {
            // Leaves tile mode first and then hides each channel's graph item. SetDashBoardGraphs
            // follows the same order but shows the items.
            this.IsDashBoardTile = false;
            lock (this.lockerChannels)
            {
                foreach (ULoggerChannelViewModel channel in this.channels)
                {
                    channel.SetGraphItemVisibility(false);
                }
            }
        }

        internal override void SetDashBoardGraphs()
        {
            this.IsDashBoardTile = false;
            lock (this.lockerChannels)
            {
                foreach (ULoggerChannelViewModel channel in this.channels)
                {
                    channel.SetGraphItemVisibility(true);
                }
            }
        }

        #region IDisposable support

        //
        // Just to mark if there has already been a call to Dispose, not to use it for detection some memory leaks.
        //
        private bool isDisposed;

        /// <summary>
        /// By Dispose(false) is called by the garbage collector during finalization of an object.
        /// By Dispose(true) is called by the programmer, by call Dispose method on the object.
        /// </summary>
        /// <param name="disposing">If called manually or automatically.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Second and later calls do nothing. Clearing the channels and disposing the timer
            // happen only on the disposing path, so the finalizer path touches no other objects.
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    // dispose managed state (managed objects).                    
                    this.Clear();

                    if (this.deviceTimer != null)
                    {
                        this.deviceTimer.Dispose();
                    }
                }
            }

            this.isDisposed = true;
        }

        /// <summary>
        /// Disposes the object and suppresses its finalization.
        /// </summary>
        public override void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizer, calls Dispose(false).
        /// </summary>
        ~ULoggerViewModel()
        {
            this.Dispose(false);
        }

        #endregion
        
        #endregion METHODS /////////////////////////////////////////////////////////////////////
    }
}
