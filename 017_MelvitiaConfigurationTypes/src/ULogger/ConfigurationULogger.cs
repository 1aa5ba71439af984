using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Settings of one logger. Most scalar settings live in the base class's typed dictionaries and
    /// are changed through Setter. InitializeMembers must add every key before a getter reads it,
    /// or the lookup throws.
    /// </summary>
    public class ConfigurationULogger : ConfigurationWithReservation
    {
        AlarmTimeRestriction cMonTimeRest;


        public const byte
            FIRMWARE_VER_0_0_89 = 89,
            FIRMWARE_VER_0_0_96 = 96,
            FIRMWARE_VER_0_0_102 = 102,
            FIRMWARE_VER_0_0_112 = 112,
            FIRMWARE_VER_0_0_114 = 114,
            FIRMWARE_VER_0_0_116 = 116,
            FIRMWARE_VER_0_0_117 = 117,
            FIRMWARE_VER_0_0_118 = 118,
            FIRMWARE_VER_0_0_120 = 120,
            FIRMWARE_VER_0_0_129 = 129,
            FIRMWARE_VER_0_0_X_CONFID = 150;

        private readonly string[] validatedProperties = new string[] { "DeviceDescription", "Channels", "Modem" };
        #region commUnion constants -------------------------------------------------------------------------
        public const int KIND_U8415 = 0x80;// ULogger External Pressure
        public const string ALLOWED_CHARS_UNIT_PATTERN = "^([a-zA-Z0-9 \\-_:;°%!=+()\\/])*$";
        #endregion commUnion constants ----------------------------------------------------------------------

        #region Properties Members --------------------------------------------------------------------------------------------------------
        public bool LowVoltage { get { return boolMembers["LowVoltage"]; } set { Setter("LowVoltage", value); } }
        public bool IsSwitchedOn { get { return boolMembers["IsSwitchedOn"]; } set { Setter("IsSwitchedOn", value); } }
        public string Model
        {
            get { return stringMembers["Model"]; }
            set
            {
                // Input of exactly 16 characters is accepted. Longer input is cut to its first 15
                // characters and stored before the exception is thrown, so the property holds the
                // shortened value even though the call fails.
                if (value.Length > 16)
                {
                    Setter("Model", value.Substring(0, 15));
                    throw new ArgumentException(string.Format("Input string length is greater than limit {0}.", 16));
                }
                Setter("Model", value);
            }
        }
        public override string DeviceDescription
        {
            get { return stringMembers["DeviceDescription"]; }
            set
            {
                Setter("DeviceDescription", value);
            }
        }
        private const int LEN_DEVICE_DESCRIPTION = 32;

        public byte DealerID { get { return byteMembers["DealerID"]; } set { Setter("DealerID", value); } }
        public bool EthernetInterfaceIncluded { get { return boolMembers["EthernetInterfaceIncluded"]; } set { Setter("EthernetInterfaceIncluded", value); } }
        public bool MUXIncluded { get { return boolMembers["MUXIncluded"]; } set { Setter("MUXIncluded", value); } }
        public bool ModemIncluded { get { return boolMembers["ModemIncluded"]; } set { Setter("ModemIncluded", value); } }
        public bool AcousticSignalingIncluded { get { return boolMembers["AcousticSignalingIncluded"]; } set { Setter("AcousticSignalingIncluded", value); } }
        public bool AcousticSignalingCanBeDeactivated { get { return boolMembers["AcousticSignalingCanBeDeactivated"]; } set { Setter("AcousticSignalingCanBeDeactivated", value); } }
        public bool SignalOUTIncluded { get { return boolMembers["SignalOUTIncluded"]; } set { Setter("SignalOUTIncluded", value); } }

        public byte ProbePressureVersion { get { return byteMembers["ProbePressureVersion"]; } set { Setter("ProbePressureVersion", value); } }
        public byte ProbeCO2Version { get { return byteMembers["ProbeCO2Version"]; } set { Setter("ProbeCO2Version", value); } }
        /// <summary>
        /// Bit 4 of the probe version byte marks the ability. For example, 0x10 or 0x13 gives true,
        /// and 0x0F gives false.
        /// </summary>
        public bool CanProbeCO2MeasureAtmPress { get { return (ProbeCO2Version & (1 << 4)) > 0; } }


        public double CalibrationBatteryK { get { return doubleMembers["CalibrationBatteryK"]; } set { Setter("CalibrationBatteryK", value); } }
        public double CalibrationBatteryQ { get { return doubleMembers["CalibrationBatteryQ"]; } set { Setter("CalibrationBatteryQ", value); } }
        public double CalibrationProbeInternalTemperatureK { get { return doubleMembers["CalibrationProbeInternalTemperatureK"]; } set { Setter("CalibrationProbeInternalTemperatureK", value); } }
        public double CalibrationProbeInternalTemperatureQ { get { return doubleMembers["CalibrationProbeInternalTemperatureQ"]; } set { Setter("CalibrationProbeInternalTemperatureQ", value); } }
        public byte CalibrationRTCOscilator { get { return byteMembers["CalibrationRTCOscilator"]; } set { Setter("CalibrationRTCOscilator", value); } }
        public DateTime CalibrationDate { get { return dateTimeMembers["CalibrationDate"]; } set { Setter("CalibrationDate", value); } }
        public DateTime CalibrationExpirationDate { get { return dateTimeMembers["CalibrationExpirationDate"]; } set { Setter("CalibrationExpirationDate", value); } }
        public byte CalibrationInterval { get { return byteMembers["CalibrationInterval"]; } set { Setter("CalibrationInterval", value); } }
        #region EnviTrap
        public bool AutoStart { get { return boolMembers["AutoStart"]; } set { Setter("AutoStart", value); } }
        public DateTime AutoStartTime { get { return dateTimeMembers["AutoStartTime"]; } set { Setter("AutoStartTime", value); } }

        public bool IsControlledByExternalSignal { get { return boolMembers["IsControlledByExternalSignal"]; } set { Setter("IsControlledByExternalSignal", value); } }
        public ExternalSignalPolarityEnum ExternalSignalPolarity { get { return (ExternalSignalPolarityEnum)byteMembers["ExternalSignalPolarity"]; } set { Setter("ExternalSignalPolarity", (byte)value); } }
        public bool IsSignalOUTRefreshed { get { return boolMembers["IsSignalOUTRefreshed"]; } set { Setter("IsSignalOUTRefreshed", value); } }
        public int SignalOUTRefreshInterval { get { return intMembers["SignalOUTRefreshInterval"]; } set { Setter("SignalOUTRefreshInterval", value); } }

        public RS232ModemCommSpeedEnum RS232ModemCommSpeed { get { return (RS232ModemCommSpeedEnum)byteMembers["RS232ModemCommSpeed"]; } set { Setter("RS232ModemCommSpeed", (byte)value); } }
        public MeasurementRefreshIntervalEnum MeasurementRefreshInterval { get { return (MeasurementRefreshIntervalEnum)byteMembers["MeasurementRefreshInterval"]; } set { Setter("MeasurementRefreshInterval", (byte)value); } }
        public CO2MeasurementIntervalEnum CO2MeasurementInterval { get { return (CO2MeasurementIntervalEnum)byteMembers["CO2MeasurementInterval"]; } set { Setter("CO2MeasurementInterval", (byte)value); } }
        public int RecordInterval { get { return intMembers["RecordInterval"]; } set { Setter("RecordInterval", value); } }
        public RecordWriteMethodEnum RecordWriteMethod { get { return (RecordWriteMethodEnum)byteMembers["RecordWriteMethod"]; } set { Setter("RecordWriteMethod", (byte)value); } }
        public bool RecordWithInterval { get { return boolMembers["RecordWithInterval"]; } set { Setter("RecordWithInterval", value); } }
        public bool RecordAlarmChangesAndBinar { get { return boolMembers["RecordAlarmChangesAndBinar"]; } set { Setter("RecordAlarmChangesAndBinar", value); } }
        public RecordTypeULoggerEnum RecordType { get { return (RecordTypeULoggerEnum)byteMembers["RecordType"]; } set { Setter("RecordType", (byte)value); } }
        public RecordModeEnum RecordMode { get { return (RecordModeEnum)byteMembers["RecordMode"]; } set { Setter("RecordMode", (byte)value); } }
        public bool IsRecordTimeShifted { get { return boolMembers["IsRecordTimeShifted"]; } set { Setter("IsRecordTimeShifted", value); } }
        public byte RecordTimeShift { get { return byteMembers["RecordTimeShift"]; } set { Setter("RecordTimeShift", value); } }
        #endregion EnviTrap
        public Alarms Alarms { get; set; }
        public DeviceTerminal DeviceTerminal { get; set; }
        public BatteryTypeEnum BatteryType { get { return (BatteryTypeEnum)byteMembers["BatteryType"]; } set { Setter("BatteryType", (byte)value); } }
        public bool PressureRecalcToSeaLevel { get { return boolMembers["PressureRecalcToSeaLevel"]; } set { Setter("PressureRecalcToSeaLevel", value); } }
        public double PressureRecalcToSeaLevelCorrection { get { return doubleMembers["PressureRecalcToSeaLevelCorrection"]; } set { Setter("PressureRecalcToSeaLevelCorrection", value); } }

        public double PressureDefaultAtmospheric { get { return doubleMembers["PressureDefaultAtmospheric"]; } set { Setter("PressureDefaultAtmospheric", value); } }
        public TemperatureUnitEnum TemperatureUnitDefault { get { return (TemperatureUnitEnum)byteMembers["TemperatureUnitDefault"]; } set { Setter("TemperatureUnitDefault", (byte)value); } }
        public Multilogger.TimeZone TimeZone { get; private set; }
        public PressureUnit PressureUnit { get; set; }
        public DateTime BatteryReplacedTime { get { return dateTimeMembers["BatteryReplacedTime"]; } set { Setter("BatteryReplacedTime", value); } }
        public SpecialServiceRecords SpecialServiceRecords { get; set; }

        public bool CFR21Part11 { get { return boolMembers["CFR21Part11"]; } set { Setter("CFR21Part11", value); } }
        public UModem Modem { get; set; }

        public ObservableCollection<ChannelULogger> Channels { get; set; }
        public UserSecure Security { get; set; }
        public ApproximateRemainingRecordTimeHelper ApproximateRemainingRecordTimeHelper { get; set; }

        public byte CMonInt { get { return byteMembers["CMonInt"]; } set { Setter("CMonInt", value); } }
        public byte CMonBpNAl1 { get { return byteMembers["CMonBpNAl1"]; } set { Setter("CMonBpNAl1", value); } }
        public byte CMonBpNAl2 { get { return byteMembers["CMonBpNAl2"]; } set { Setter("CMonBpNAl2", value); } }
        public AlarmTimeRestriction CMonTimeRest
        {
            get
            {
                return cMonTimeRest;
            }
            set
            {
                // The comparison is by reference, so assigning another object with equal contents
                // still raises the change notification.
                if (cMonTimeRest != value)
                {
                    cMonTimeRest = value;
                    OnPropertyChanged("CMonTimeRest");
                }
            }
        }
        public ushort CMonAudioRep { get { return ushortMembers["CMonAudioRep"]; } set { Setter("CMonAudioRep", value); } }

        public string ConfIdHexaStr { get; set; }
        public bool ConfIdSuported { get; set; }

        #region флаги FW < версии (публичные)
        /// <summary>
        /// Every firmware flag reads Data[0] as the major number and Data[1] as the minor number. A
        /// non-zero major makes every flag false, so such a device counts as newer than all the
        /// listed limits.
        /// </summary>
        public bool IsFwEqualLess88 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_89; } }
        /// <summary>
        /// The limit is 89 + 1, so minor 89 itself still counts. This differs from IsFwEqualLess88,
        /// which uses a strict "less than 89".
        /// </summary>
        public bool IsFwEqualLess89 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_89 + 1; } }
        public bool IsFwLess96 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_96; } }
        public bool IsFwLess102 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_102; } }
        public bool IsFwLess112 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_112; } }
        public bool IsFwLess114 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_114; } }
        public bool IsFwLess116 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_116; } }
        public bool IsFwLess117 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_117; } }
        public bool IsFwLess118 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_118; } }
        public bool IsFwLess120 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_120; } }
        public bool IsFwLess129 { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_129; } }
        public bool IsFwLessXConfId { get { return Firmware.Data[0] == 0 && Firmware.Data[1] < FIRMWARE_VER_0_0_X_CONFID; } }
        #endregion

        #endregion Properties Members -----------------------------------------------------------------------------------------------------

        #region Methods -------------------------------------------------------------------------------------------------------------------

        public ConfigurationULogger() : base()
        {
            InitializeMembers();
        }

        private void InitializeMembers()
        {
            stringMembers.Add("DeviceDescription", StrLocal.InputTypeNA);
            stringMembers.Add("Model", "ULogger");

            boolMembers.Add("IsSwitchedOn", true);
            boolMembers.Add("LowVoltage", true);
            boolMembers.Add("AutoStart", false);
            boolMembers.Add("IsControlledByExternalSignal", false);
            boolMembers.Add("IsSignalOUTRefreshed", false);
            boolMembers.Add("RecordWithInterval", true);
            boolMembers.Add("RecordAlarmChangesAndBinar", true);
            boolMembers.Add("PressureRecalcToSeaLevel", false);
            boolMembers.Add("CFR21Part11", false);
            boolMembers.Add("IsRecordTimeShifted", false);

            boolMembers.Add("EthernetInterfaceIncluded", false);
            boolMembers.Add("MUXIncluded", false);
            boolMembers.Add("ModemIncluded", false);
            boolMembers.Add("AcousticSignalingIncluded", false);
            boolMembers.Add("AcousticSignalingCanBeDeactivated", true);
            boolMembers.Add("SignalOUTIncluded", false);

            byteMembers.Add("ExternalSignalPolarity", (byte)0);
            byteMembers.Add("RS232ModemCommSpeed", (byte)0);
            byteMembers.Add("MeasurementRefreshInterval", (byte)2);
            byteMembers.Add("CO2MeasurementInterval", (byte)0);
            byteMembers.Add("RecordWriteMethod", (byte)0);
            byteMembers.Add("RecordType", (byte)0);
            byteMembers.Add("RecordMode", (byte)0);
            byteMembers.Add("BatteryType", (byte)1);
            byteMembers.Add("TemperatureUnitDefault", (byte)0);
            byteMembers.Add("DealerID", 0);
            byteMembers.Add("ProbePressureVersion", 0);
            byteMembers.Add("ProbeCO2Version", 0);
            byteMembers.Add("CalibrationRTCOscilator", 0);
            byteMembers.Add("CalibrationInterval", 0);
            byteMembers.Add("RecordTimeShift", 0);

            byteMembers.Add("CMonInt", 1);
            byteMembers.Add("CMonBpNAl1", 2);
            byteMembers.Add("CMonBpNAl2", 3);

            intMembers.Add("SignalOUTRefreshInterval", 0);
            // The default index 3 is a 10-second interval in GetSecondInInterval. Any value stored
            // here must stay within 0 to 19, or the remaining-time estimate throws.
            intMembers.Add("RecordInterval", 3);
            dateTimeMembers.Add("AutoStartTime", new DateTime(2000, 1, 1));
            dateTimeMembers.Add("BatteryReplacedTime", new DateTime(2000, 1, 1));

            // This uses the DateTime(long ticks) constructor with 0, giving DateTime.MinValue
            // rather than a calendar date.
            dateTimeMembers.Add("CalibrationDate", new DateTime(00));
            dateTimeMembers.Add("CalibrationExpirationDate", new DateTime(00));

            doubleMembers.Add("PressureRecalcToSeaLevelCorrection", 0);
            doubleMembers.Add("PressureDefaultAtmospheric", 0);

            doubleMembers.Add("CalibrationBatteryK", 0);
            doubleMembers.Add("CalibrationBatteryQ", 0);
            doubleMembers.Add("CalibrationProbeInternalTemperatureK", 0);
            doubleMembers.Add("CalibrationProbeInternalTemperatureQ", 0);

            ushortMembers.Add("CMonAudioRep", 0);

            // The sub-objects receive this instance, so they must be created after the
            // dictionaries are filled.
            Alarms = new Alarms(this);
            DeviceTerminal = new DeviceTerminal(this);
            TimeZone = new Multilogger.TimeZone(this);
            PressureUnit = new PressureUnit(this);
            SpecialServiceRecords = new SpecialServiceRecords(this);
            Modem = new UModem(this);
            // Channels must exist before DefineWhenCallCalcApproximateRemRecTime subscribes to
            // CollectionChanged. Replacing the collection later through the public setter leaves
            // those handlers on the old collection.
            Channels = new ObservableCollection<ChannelULogger>();

            Security = new UserSecure(this);

            ApproximateRemainingRecordTimeHelper = new ApproximateRemainingRecordTimeHelper();
            // The estimate helper must be created before the first calculation runs in the next
            // call.
            CMonTimeRest = new AlarmTimeRestriction(this);

            // This has to stay last, because the first calculation reads RecordType,
            // RecordWriteMethod, RecordMode, RecordInterval and Channels.
            DefineWhenCallCalcApproximateRemRecTime();
        }

        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            trueDesc = "";
            falseDesc = "";

            // Channels are matched by Number, not by list position. When numbers repeat, only the
            // first match is used.
            var findCh = Channels.FirstOrDefault(ch => ch.Number == channelNumber);
            if (findCh == null)
                return false;
            // Non-binary channels produce false, and both outputs are left as empty strings.
            if (!findCh.IsBinar)
                return false;

            trueDesc = findCh.BinarDescriptionOn;
            falseDesc = findCh.BinarDescriptionOff;
            return true;
        }

        public override string GetChannelDescriptionExt(byte channelNumber)
        {

            var findCh = Channels.FirstOrDefault(ch => ch.Number == channelNumber);
            if (findCh == null)
                return "";
            return findCh.Description;
        }

        /// <summary>
        /// This decides whether the stored records must be erased when the configuration is
        /// replaced by conf. Passing anything other than ConfigurationULogger throws. Passing null
        /// throws a NullReferenceException from GetType instead.
        /// </summary>
        public override bool IsNeedEraseRecord(Configuration conf)
        {
            if (!(conf is ConfigurationULogger))
                throw new ArgumentException("Unexpected argument type. Argument type is: " + conf.GetType());

            // A device of kind KIND_U8415 never needs erasing, regardless of write method or time
            // changes.
            if (DevKind == KIND_U8415)
                return false;

            ConfigurationULogger oConf = conf as ConfigurationULogger;
            // Only a change of write method or a change of time forces erasure. Other settings can
            // change and the records are kept.
            return RecordWriteMethod != oConf.RecordWriteMethod || IsTimeChanged;
        }

        /// <summary>
        /// Channels are compared pairwise by index, so the same channels in a different order count
        /// as different settings. A different count returns false immediately.
        /// </summary>
        public bool IsSameChannelsSettings(ConfigurationULogger conf)
        {
            bool ans = true;
            if (Channels.Count == conf.Channels.Count)
            {
                for (int i = 0; i < Channels.Count && ans; i++)
                {
                    var ch1 = Channels[i];
                    var ch2 = conf.Channels[i];

                    if (ch1.Measuring == ch2.Measuring)
                    {
                        // If both channels are not measuring, their other settings are ignored.
                        if (ch1.Measuring)
                        {
                            if (ch1.Type == ch2.Type)
                            {
                                // Binary channels compare only their On and Off texts. Analog
                                // channels compare only decimals and unit.
                                if (ch1.IsBinar)
                                {
                                    if (ch1.BinarDescriptionOff != ch2.BinarDescriptionOff || ch1.BinarDescriptionOn != ch2.BinarDescriptionOn)
                                        ans = false;
                                }
                                else
                                {
                                    if (ch1.Decimals != ch2.Decimals || ch1.PhysicalUnit != ch2.PhysicalUnit)
                                    {
                                        ans = false;
                                    }
                                }
                            }
                            else
                            {
                                ans = false;
                            }
                        }
                        // Else netreba porovnavat
                    }
                    else
                        ans = false;
                }
            }
            else
                ans = false;
            return ans;
        }

        public override bool Validate()
        {
            // The old errors are cleared first, so the list reflects only this run.
            // ValidateChannels then appends to it during the global pass.
            this.ValidationError.ErrorList.Clear();

            // Short-circuit: if the base validation fails, the properties listed in
            // validatedProperties are not checked.
            return base.Validate() &&
                   ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string result = null;
            switch (aPropertyName)
            {
                // "Modem" is listed in validatedProperties but has no case here, so it always
                // yields null.
                case "DeviceDescription":
                    result = ConfigurationValidation.ValidateString(DeviceDescription, LEN_DEVICE_DESCRIPTION, DevType.ULogger);
                    break;
                case "Channels":
                    // Channels are validated only in the global pass, so they are not validated
                    // once per property. Their errors go into ValidationError, and null is
                    // returned.
                    if (aValidationType.Equals(ValidationType.globalClassValidation))
                    {
                        ValidateChannels();
                    }
                    break;
                
            }
            return result;
        }

        void ValidateChannels()
        {
            foreach(var channel in this.Channels)
            {
                if (!channel.Validate())
                    this.ValidationError.AddError(channel.ValidationError.ErrorList);
            }
        }


        private void DefineWhenCallCalcApproximateRemRecTime()
        {
            // Prvni prepocet
            CalculateApproximateRemainingRecordTime();

            // Pri jakych zmenach budu nove pocitat moznou dobu pro zaznam    
            PropertyChanged += (object sender, PropertyChangedEventArgs propNameArgs) =>
            {
                switch (propNameArgs.PropertyName)
                {
                    case "RecordInterval":
                    case "RecordType":
                    case "RecordMode":
                    case "RecordWriteMethod":
                        CalculateApproximateRemainingRecordTime();
                        break;
                }
            };

            Channels.CollectionChanged += (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs collChangeArg) =>
            {
                // Only added channels get a handler. Removed channels keep theirs, and Replace or
                // Reset actions attach nothing. Adding or removing a channel does not by itself
                // trigger a recalculation.
                if (collChangeArg.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    foreach (object nItem in collChangeArg.NewItems)
                    {
                        (nItem as ChannelULogger).PropertyChanged += (object sender2, PropertyChangedEventArgs propNameArgs) =>
                        {
                            switch (propNameArgs.PropertyName)
                            {
                                case "Recording":
                                case "Measuring":
                                    CalculateApproximateRemainingRecordTime();
                                    break;
                            }
                        };
                    }
                }
            };
        }

        /// <summary>
        /// Recount time of approximate remaining time until the working memory is full
        /// </summary>
        public void CalculateApproximateRemainingRecordTime()
        {
            // Pokud nemam analogovy kanal nemohu presne spocitat
            if (RecordType == RecordTypeULoggerEnum.onAlarmOnly)           
                ApproximateRemainingRecordTimeHelper.IsValid = false;            
            else
            {
                // Pocet akt. aktivnich kanalu
                int analogsChCount = GetAnalogChannels();

                if (analogsChCount > 0)
                {
                    ApproximateRemainingRecordTimeHelper.IsValid = true;
                    // Linear writing assumes 500000 bytes and cyclic writing assumes 350000 bytes.
                    // Both are then reduced to 90%, giving 450000 and 315000.
                    uint freeMemorySpaceInBytes = 500000;
                    if (RecordWriteMethod == RecordWriteMethodEnum.cyclic)                    
                        freeMemorySpaceInBytes = 350000;
                    freeMemorySpaceInBytes = (uint)(freeMemorySpaceInBytes * 0.9); // Bohuzel jistota, po 90% se zmeni stav do stavu "Not Full" ale stejne muze dojit k preteceni, pro jistotu pocitam tedy s 90% pameti.

                    // Average, minimum and maximum are each stored, which triples the space used
                    // per sample.
                    if (RecordMode == RecordModeEnum.avgMinMax)
                        freeMemorySpaceInBytes = freeMemorySpaceInBytes / 3;


                    // The memory is split evenly across the active analog channels. Binary and
                    // flood channels are not counted here.
                    long freerecCount = freeMemorySpaceInBytes / analogsChCount;

                    // Example: linear writing, avgMinMax mode, 2 channels and interval index 3
                    // give 450000 / 3 / 2 = 75000 records. At 10 s each, that is 750000 s, which
                    // splits into 8 days, 16 h and 20 min.
                    long timeSecondsCount = freerecCount * GetSecondInInterval();

                    // 31558031 s is about 365.25 days. One month is taken as 2629800 s, which is
                    // one twelfth of 365.25 days.
                    int OneYearSec = 31558031;
                    ApproximateRemainingRecordTimeHelper.YearsCount = (int)(timeSecondsCount / OneYearSec);
                    int remainSecond = (int)(timeSecondsCount % OneYearSec);

                    int OneMonth = 2629800;
                    ApproximateRemainingRecordTimeHelper.MonthsCount = remainSecond / OneMonth;
                    remainSecond = remainSecond % OneMonth;

                    int Oneday = 60 * 60 * 24;
                    ApproximateRemainingRecordTimeHelper.DaysCount = remainSecond / Oneday;
                    remainSecond = remainSecond % Oneday;

                    // Hours and minutes are shown only for estimates shorter than one month.
                    // Longer estimates zero them.
                    if (ApproximateRemainingRecordTimeHelper.YearsCount == 0 &&
                        ApproximateRemainingRecordTimeHelper.MonthsCount == 0)
                    {
                        int OneHour = 60 * 60;
                        ApproximateRemainingRecordTimeHelper.HoursCount = remainSecond / OneHour;
                        remainSecond = remainSecond % OneHour;

                        ApproximateRemainingRecordTimeHelper.MinutesCount = remainSecond / 60;
                    }
                    else
                    {
                        ApproximateRemainingRecordTimeHelper.HoursCount = 0;
                        ApproximateRemainingRecordTimeHelper.MinutesCount = 0;

                        // From 10 years upward, only the years are kept.
                        if (ApproximateRemainingRecordTimeHelper.YearsCount >= 10)                        
                        {
                            ApproximateRemainingRecordTimeHelper.MonthsCount = 0;
                            ApproximateRemainingRecordTimeHelper.DaysCount = 0;
                        }                        
                    }
                }
                else// Nemam povolen zadny analogovy kanal
                {
                    ApproximateRemainingRecordTimeHelper.IsValid = false;                    
                }
            }
        }


        private int GetAnalogChannels()
        {
            var analogsChCount = 0;

            // Spocitat mi musi aktivni analog. kanaly
            foreach (var item in Channels)
            {
                // A channel counts only if it is measuring, recording and has a defined type that
                // is not binary or flood.
                if (item.Measuring && item.Recording && item.Type != ChannelTypeEnum.notDefined)
                {
                    if (item.Type != ChannelTypeEnum.binar1 && item.Type != ChannelTypeEnum.binar2 &&
                        item.Type != ChannelTypeEnum.binar3 && item.Type != ChannelTypeEnum.binar4 &&
                        item.Type != ChannelTypeEnum.floodSensorBottom && item.Type != ChannelTypeEnum.floodSensorUpper)
                    {
                        analogsChCount++;
                    }
                }
            }
            return analogsChCount;
        }

        private int GetSecondInInterval()
        {
            // The indices 0 to 19 map to seconds in ascending order. Any other value throws
            // ArgumentOutOfRangeException. Because this runs from the property-change handler, the
            // throw can surface from a RecordInterval setter.
            switch (this.RecordInterval)
            {
                case 0: // RecInterval_1s:
                    return 1;
                case 1: // RecInterval_2s:
                    return 2;
                case 2: // RecInterval_5s:
                    return 5;
                case 3: // RecInterval_10s:
                    return 10;
                case 4: // RecInterval_15s:
                    return 15;
                case 5: // RecInterval_30s:
                    return 30;
                case 6: // RecInterval_1m:
                    return 60;
                case 7: // RecInterval_2m:
                    return 120;
                case 8: // RecInterval_5m:
                    return 300;
                case 9: // RecInterval_10m:
                    return 600;
                case 10: // RecInterval_15m:
                    return 900;
                case 11: // RecInterval_30m:
                    return 1800;
                case 12: // RecInterval_1h:
                    return 3600;
                case 13: // RecInterval_2h:
                    return 7200;
                case 14: // RecInterval_3h:
                    return 10800;
                case 15: // RecInterval_4h:
                    return 14400;
                case 16: // RecInterval_6h:
                    return 21600;
                case 17: // RecInterval_8h:
                    return 28800;
                case 18: // RecInterval_12h:
                    return 43200;
                case 19: // RecInterval_24h:
                    return 86400;
            }
            // This single-argument constructor sets the parameter name, not the message.
            throw new ArgumentOutOfRangeException("Unknown Record Interval.");
        }

        #endregion Methods ----------------------------------------------------------------------------------------------------------------
    }
}
