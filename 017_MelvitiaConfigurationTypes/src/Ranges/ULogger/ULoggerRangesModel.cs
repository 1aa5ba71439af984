using System.Collections.Generic;
using System.Xml.Serialization;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.Types.Ranges.ULogger
{
    /// <summary>
    /// Range calculator, used to set the correct limits on the configuration values.
    /// </summary>
    public class ULoggerRangesModel : RangesModel
    {
        #region Public Members
        /// <summary>
        /// This matches the key of the "latest" entry that InitializeJsonVersionList adds last.
        /// Change both together, or the stored value will no longer find its label.
        /// </summary>
        public const byte JSON_VERSION_NEWEST = 255;
        #endregion       

        #region Private Members
        private Dictionary<int, string> recordInterval;

        private Dictionary<byte, string> gprsCommonIntervalList;
        private Dictionary<byte, string> gprsCommonIntervalListSpec;

        private Dictionary<byte, string> gprsBufferIntervalList;
        private Dictionary<byte, string> gprsBufferIntervalListSpec;

        private Dictionary<byte, string> jsonVersionList;
        #endregion

        #region getters
        public Dictionary<int, string> SignalOUTRefreshInterval
        {
            get
            {
                // Keys are selection codes, not hour counts: code 4 is 6 hours and code 7 is 24
                // hours.
                return new Dictionary<int, string>
                {
                    { 0, Resources.StrLocal.Hour1Str },
                    { 1, Resources.StrLocal.Hours2Str },
                    { 2, Resources.StrLocal.Hours3Str },
                    { 3, Resources.StrLocal.Hours4Str },
                    { 4, Resources.StrLocal.Hours6Str },
                    { 5, Resources.StrLocal.Hours8Str },
                    { 6, Resources.StrLocal.Hours12Str },
                    { 7, Resources.StrLocal.Hours24Str },
                };
            }
        }

        public Dictionary<RS232ModemCommSpeedEnum, string> RS232ModemCommSpeed
        {
            get
            {
                // The 115200 entry is listed first, so in insertion order it shows at the top,
                // ahead of the slower speeds.
                return new Dictionary<RS232ModemCommSpeedEnum, string>
                {
                    { RS232ModemCommSpeedEnum.bd115200, "115200 Bd" },
                    { RS232ModemCommSpeedEnum.bd300, "300 Bd" },
                    { RS232ModemCommSpeedEnum.bd600, "600 Bd" },
                    { RS232ModemCommSpeedEnum.bd1200, "1200 Bd" },
                    { RS232ModemCommSpeedEnum.bd2400, "2400 Bd" },
                    { RS232ModemCommSpeedEnum.bd4800, "4800 Bd" },
                    { RS232ModemCommSpeedEnum.bd9600, "9600 Bd" },
                    { RS232ModemCommSpeedEnum.bd14400, "14400 Bd" },
                    { RS232ModemCommSpeedEnum.bd19200, "19200 Bd" },
                    { RS232ModemCommSpeedEnum.bd28800, "28800 Bd" },
                    { RS232ModemCommSpeedEnum.bd38400, "38400 Bd" },
                    { RS232ModemCommSpeedEnum.bd57600, "57600 Bd" }
                };
            }
        }

        public Dictionary<byte, string> DeviceDisplayBinarSymbols
        {
            get
            {
                // Codes 0 to 7 match the order of the label pairs, with each pair followed by its
                // inverse.
                return new Dictionary<byte, string>
                {
                    { (byte)0, "On/Off" },
                    { (byte)1, "Off/On" },
                    { (byte)2, "Open/CLS" },
                    { (byte)3, "CLS/Open" },
                    { (byte)4, "0/1" },
                    { (byte)5, "1/0" },
                    { (byte)6, "L/H" },
                    { (byte)7, "H/L" }
                };
            }
        }

        public Dictionary<ExternalSignalPolarityEnum, string> ExternalSignalPolarity
        {
            get
            {
                return new Dictionary<ExternalSignalPolarityEnum, string>
                {
                    { ExternalSignalPolarityEnum.logical0, Resources.StrLocal.Logical0Str },
                    { ExternalSignalPolarityEnum.logical1, Resources.StrLocal.Logical1Str }
                };
            }
        }

        public Dictionary<BatteryTypeEnum, string> BatteryType
        {
            get
            {
                return new Dictionary<BatteryTypeEnum, string>
                {
                    { BatteryTypeEnum.lithium, Resources.StrLocal.BattTypeLithium },
                    { BatteryTypeEnum.liIon, Resources.StrLocal.BattTypeLiIon }
                };
            }
        }

        public Dictionary<MeasurementRefreshIntervalEnum, string> InternalMeasRefreshInterval
        {
            get
            {
                return new Dictionary<MeasurementRefreshIntervalEnum, string>
                {
                    { MeasurementRefreshIntervalEnum.sec1, Resources.StrLocal.Second1Str },
                    { MeasurementRefreshIntervalEnum.sec10, Resources.StrLocal.Seconds10Str },
                    { MeasurementRefreshIntervalEnum.min1, Resources.StrLocal.Minute1Str }
                };
            }
        }
        
        public Dictionary<CO2MeasurementIntervalEnum, string> InternalCO2MeasRefreshInterval
        {
            get
            {
                return new Dictionary<CO2MeasurementIntervalEnum, string>
                {
                    { CO2MeasurementIntervalEnum.min2, Resources.StrLocal.Minutes2Str },
                    { CO2MeasurementIntervalEnum.min10, Resources.StrLocal.Minutes10Str }
                };
            }
        }

        public Dictionary<int, string> MuteReactivateInterval
        {
            get
            {
                // Keys are seconds. For example, 5400 is 1 hour 30 minutes and 14400 is 4 hours.
                return new Dictionary<int, string>
                {
                    { 60, Resources.StrLocal.Minute1Str },
                    { 120, Resources.StrLocal.Minutes2Str },
                    { 300, Resources.StrLocal.Minutes5Str },
                    { 600, Resources.StrLocal.Minutes10Str },
                    { 900, Resources.StrLocal.Minutes15Str },
                    { 1800, Resources.StrLocal.Minutes30Str },
                    { 3600, Resources.StrLocal.Hour1Str },
                    { 5400, Resources.StrLocal.Hour1Minutes30Str },
                    { 7200, Resources.StrLocal.Hours2Str },
                    { 10800, Resources.StrLocal.Hours3Str },
                    { 14400, Resources.StrLocal.Hours4Str }
                };
            }
        }

        public Dictionary<RecordTypeULoggerEnum, string> RecordType
        {
            get
            {
                return new Dictionary<RecordTypeULoggerEnum, string>
                {
                    { RecordTypeULoggerEnum.continuous, Resources.StrLocal.RecordType1 },
                    { RecordTypeULoggerEnum.onAlarmOnly, Resources.StrLocal.RecordType2 }
                };
            }
        }

        public Dictionary<byte, string> ModemAlarmSMSRepeatingIntervalValues
        {
            get
            {
                // Keys are codes, not time lengths: 0 is 30 minutes and 8 is one day.
                return new Dictionary<byte, string>
                {
                    { (byte)0, Resources.StrLocal.Minutes30Str },
                    { (byte)1, Resources.StrLocal.Hour1Str },
                    { (byte)2, Resources.StrLocal.Hours2Str },
                    { (byte)3, Resources.StrLocal.Hours3Str },
                    { (byte)4, Resources.StrLocal.Hours4Str },
                    { (byte)5, Resources.StrLocal.Hours6Str },
                    { (byte)6, Resources.StrLocal.Hours8Str },
                    { (byte)7, Resources.StrLocal.Hours12Str },
                    { (byte)8, Resources.StrLocal.Day1Str }
                };
            }
        }

        public Dictionary<byte, string> ModemKeepAliveSMSIntervalValues
        {
            get
            {
                // This uses the same codes and order as gprsCommonIntervalList, but it is rebuilt
                // on each get instead of being cached.
                return new Dictionary<byte, string>
                {
                    { (byte)17, Resources.StrLocal.Minutes5Str },
                    { (byte)18, Resources.StrLocal.Minutes10Str },
                    { (byte)19, Resources.StrLocal.Minutes15Str },
                    { (byte)20, Resources.StrLocal.Minutes30Str },
                    { (byte)1, Resources.StrLocal.Hour1Str },
                    { (byte)2, Resources.StrLocal.Hours2Str },
                    { (byte)3, Resources.StrLocal.Hours3Str },
                    { (byte)4, Resources.StrLocal.Hours4Str },
                    { (byte)5, Resources.StrLocal.Hours6Str },
                    { (byte)6, Resources.StrLocal.Hours8Str },
                    { (byte)7, Resources.StrLocal.Hours12Str },
                    { (byte)8, Resources.StrLocal.EveryDayStr },
                    { (byte)9, Resources.StrLocal.OnceOnMonday },
                    { (byte)10, Resources.StrLocal.OnceOnTuesday },
                    { (byte)11, Resources.StrLocal.OnceOnWednesday },
                    { (byte)12, Resources.StrLocal.OnceOnThursday },
                    { (byte)13, Resources.StrLocal.OnceOnFriday },
                    { (byte)14, Resources.StrLocal.OnceOnSaturday },
                    { (byte)15, Resources.StrLocal.OnceOnSunday }
                };
            }
        }

        public override Dictionary<int, string> AlarmDelayValues
        {
            get
            {
                // Most keys are seconds: 600 is 10 minutes and 2400 is 40 minutes. Key 65535
                // (ushort.MaxValue) is the "other" choice rather than a delay length.
                return new Dictionary<int, string>
                {
                    { 0, Resources.StrLocal.Second0Str },
                    {10, Resources.StrLocal.Seconds10Str},
                    {30, Resources.StrLocal.Seconds30Str},
                    {60, Resources.StrLocal.Minute1Str},
                    {180, Resources.StrLocal.Minutes3Str},
                    {300, Resources.StrLocal.Minutes5Str},
                    {600, Resources.StrLocal.Minutes10Str},
                    {1200, Resources.StrLocal.Minutes20Str},
                    {1800, Resources.StrLocal.Minutes30Str},
                    {2400, Resources.StrLocal.Minutes40Str},
                    {65535, Resources.StrLocal.OtherStr}
                };
            }
        }

        public Dictionary<BinarSymbolEnum, string> BinarDeviceScreenSymbols
{
            get
            {
                return new Dictionary<BinarSymbolEnum, string>
                {
                    { BinarSymbolEnum.onOff, "On/OFF" },
                    { BinarSymbolEnum.offOn, "OFF/On" },
                    { BinarSymbolEnum.openClos, "Open/CLOS" },
                    { BinarSymbolEnum.closOpen, "CLOS/Open" },
                    { BinarSymbolEnum.zeroOne, "0/1" },
                    { BinarSymbolEnum.oneZero, "1/0" },
                    { BinarSymbolEnum.lowHigh, "L/H" },
                    { BinarSymbolEnum.highLow, "H/L" }
                };
            }
        }

        public Dictionary<int, string> RecordIntervalRestricted
{
            get
            {
                // This uses the same codes as RecordIntervalValues but starts at 3, which is 10
                // seconds, leaving out the 1, 2 and 5 second choices.
                return new Dictionary<int, string>
                {
                    { 3, Resources.StrLocal.Seconds10Str},
                    { 4, Resources.StrLocal.Seconds15Str},
                    { 5, Resources.StrLocal.Seconds30Str},
                    { 6, Resources.StrLocal.Minute1Str},
                    { 7, Resources.StrLocal.Minutes2Str},
                    { 8, Resources.StrLocal.Minutes5Str},
                    { 9, Resources.StrLocal.Minutes10Str},
                    { 10, Resources.StrLocal.Minutes15Str},
                    { 11, Resources.StrLocal.Minutes30Str},
                    { 12, Resources.StrLocal.Hour1Str},
                    { 13, Resources.StrLocal.Hours2Str},
                    { 14, Resources.StrLocal.Hours3Str},
                    { 15, Resources.StrLocal.Hours4Str},
                    { 16, Resources.StrLocal.Hours6Str},
                    { 17, Resources.StrLocal.Hours8Str},
                    { 18, Resources.StrLocal.Hours12Str},
                    { 19, Resources.StrLocal.Hours24Str}
                };
            }
        }

        public Dictionary<int, string> RecordIntervalRestrictedMax
{
            get
            {
                // This uses the same codes but starts at 6, which is 1 minute, leaving out every
                // interval under a minute.
                return new Dictionary<int, string>
                {
                    { 6, Resources.StrLocal.Minute1Str},
                    { 7, Resources.StrLocal.Minutes2Str},
                    { 8, Resources.StrLocal.Minutes5Str},
                    { 9, Resources.StrLocal.Minutes10Str},
                    { 10, Resources.StrLocal.Minutes15Str},
                    { 11, Resources.StrLocal.Minutes30Str},
                    { 12, Resources.StrLocal.Hour1Str},
                    { 13, Resources.StrLocal.Hours2Str},
                    { 14, Resources.StrLocal.Hours3Str},
                    { 15, Resources.StrLocal.Hours4Str},
                    { 16, Resources.StrLocal.Hours6Str},
                    { 17, Resources.StrLocal.Hours8Str},
                    { 18, Resources.StrLocal.Hours12Str},
                    { 19, Resources.StrLocal.Hours24Str}
                };
            }
        }

        public Dictionary<int, string> RecordIntervalValues
        {
            get
            {
                // This is the full record interval table, codes 0 to 19, running from 1 second to
                // 24 hours. The restricted lists reuse these exact codes, so a code must keep the
                // same meaning in all three.
                return new Dictionary<int, string>
                {
                    { 0, Resources.StrLocal.Second1Str },
                    { 1, Resources.StrLocal.Seconds2Str},
                    { 2, Resources.StrLocal.Seconds5Str},
                    { 3, Resources.StrLocal.Seconds10Str},
                    { 4, Resources.StrLocal.Seconds15Str},
                    { 5, Resources.StrLocal.Seconds30Str},
                    { 6, Resources.StrLocal.Minute1Str},
                    { 7, Resources.StrLocal.Minutes2Str},
                    { 8, Resources.StrLocal.Minutes5Str},
                    { 9, Resources.StrLocal.Minutes10Str},
                    { 10, Resources.StrLocal.Minutes15Str},
                    { 11, Resources.StrLocal.Minutes30Str},
                    { 12, Resources.StrLocal.Hour1Str},
                    { 13, Resources.StrLocal.Hours2Str},
                    { 14, Resources.StrLocal.Hours3Str},
                    { 15, Resources.StrLocal.Hours4Str},
                    { 16, Resources.StrLocal.Hours6Str},
                    { 17, Resources.StrLocal.Hours8Str},
                    { 18, Resources.StrLocal.Hours12Str},
                    { 19, Resources.StrLocal.Hours24Str}
                };
            }
        }

        public Dictionary<int, string> RecordInterval
        {
            // The getter returns null until a caller assigns this. The constructor never sets it.
            get { return recordInterval; }
            set
            {
                recordInterval = value;
                // The notification is raised on every assignment, even when the same dictionary is
                // assigned again, so bindings reload the selector.
                OnPropertyChanged("RecordInterval");
            }
        }

        public Dictionary<byte, string> MeasIntCMonValues
{
            get
            {
                // Keys are minutes: 120 is 2 hours and 240 is 4 hours. Every key has to fit in a
                // byte, so no value above 255 can be added without changing the key type.
                return new Dictionary<byte, string>
                {
                    { (byte) 2, Resources.StrLocal.Minutes2Str },
                    { (byte) 3, Resources.StrLocal.Minutes3Str },
                    { (byte) 5, Resources.StrLocal.Minutes5Str },
                    { (byte) 10, Resources.StrLocal.Minutes10Str },
                    { (byte) 15, Resources.StrLocal.Minutes15Str },
                    { (byte) 30, Resources.StrLocal.Minutes30Str },
                    { (byte) 60, Resources.StrLocal.Hour1Str },
                    { (byte) 120, Resources.StrLocal.Hours2Str },
                    { (byte) 180, Resources.StrLocal.Hours3Str },
                    { (byte) 240, Resources.StrLocal.Hours4Str }
                };
            }
        }

        public Dictionary<byte, string> GprsCommonIntervalList
        {
            get { return gprsCommonIntervalList; }
        }

        public Dictionary<byte, string> GprsCommonIntervalListSpec
        {
            get { return gprsCommonIntervalListSpec; }
        }

        public Dictionary<byte, string> GprsBufferIntervalList
        {
            get { return gprsBufferIntervalList; }
        }

        public Dictionary<byte, string> GprsBufferIntervalListSpec
        {
            get { return gprsBufferIntervalListSpec; }
        }

        public Dictionary<byte, string> JsonVersionList
        {
            get { return jsonVersionList; }
        }
        #endregion

        #region initialize
        /// <summary>
        /// These are built once in the constructor, so the localized labels stay in the culture
        /// that was active at that time.
        /// </summary>
        private void InitializeGprsCommonIntervalList()
        {
            // Key order puts the minute codes 17 to 20 before the hour codes 1 to 8 and the
            // weekday codes 9 to 15. This way the selector runs from shortest to longest interval,
            // whatever the numbers are.
            gprsCommonIntervalList = new Dictionary<byte, string>
            {
                { (byte)17, Resources.StrLocal.Minutes5Str },
                { (byte)18, Resources.StrLocal.Minutes10Str },
                { (byte)19, Resources.StrLocal.Minutes15Str },
                { (byte)20, Resources.StrLocal.Minutes30Str },
                { (byte)1,  Resources.StrLocal.Hour1Str },
                { (byte)2,  Resources.StrLocal.Hours2Str },
                { (byte)3,  Resources.StrLocal.Hours3Str },
                { (byte)4,  Resources.StrLocal.Hours4Str },
                { (byte)5,  Resources.StrLocal.Hours6Str },
                { (byte)6,  Resources.StrLocal.Hours8Str },
                { (byte)7,  Resources.StrLocal.Hours12Str },
                { (byte)8,  Resources.StrLocal.EveryDayStr },
                { (byte)9,  Resources.StrLocal.OnceOnMonday },
                { (byte)10, Resources.StrLocal.OnceOnTuesday },
                { (byte)11, Resources.StrLocal.OnceOnWednesday },
                { (byte)12, Resources.StrLocal.OnceOnThursday },
                { (byte)13, Resources.StrLocal.OnceOnFriday },
                { (byte)14, Resources.StrLocal.OnceOnSaturday },
                { (byte)15, Resources.StrLocal.OnceOnSunday }
            };

            // This matches gprsCommonIntervalList plus code 16, a 2-minute interval, placed first.
            // The other entries must be kept in step with the common list.
            gprsCommonIntervalListSpec = new Dictionary<byte, string>
            {
                { (byte)16, Resources.StrLocal.Minutes2Str },
                { (byte)17, Resources.StrLocal.Minutes5Str },
                { (byte)18, Resources.StrLocal.Minutes10Str },
                { (byte)19, Resources.StrLocal.Minutes15Str },
                { (byte)20, Resources.StrLocal.Minutes30Str },
                { (byte)1,  Resources.StrLocal.Hour1Str },
                { (byte)2,  Resources.StrLocal.Hours2Str },
                { (byte)3,  Resources.StrLocal.Hours3Str },
                { (byte)4,  Resources.StrLocal.Hours4Str },
                { (byte)5,  Resources.StrLocal.Hours6Str },
                { (byte)6,  Resources.StrLocal.Hours8Str },
                { (byte)7,  Resources.StrLocal.Hours12Str },
                { (byte)8,  Resources.StrLocal.EveryDayStr },
                { (byte)9,  Resources.StrLocal.OnceOnMonday },
                { (byte)10, Resources.StrLocal.OnceOnTuesday },
                { (byte)11, Resources.StrLocal.OnceOnWednesday },
                { (byte)12, Resources.StrLocal.OnceOnThursday },
                { (byte)13, Resources.StrLocal.OnceOnFriday },
                { (byte)14, Resources.StrLocal.OnceOnSaturday },
                { (byte)15, Resources.StrLocal.OnceOnSunday }
            };
        }

        private void InitializeGprsBufferIntervalList()
        {
            // The key is the stored code and the text is the label shown. Keys are not in numeric
            // order: 17 comes before 16, then 13 to 15. Since insertion order is display order,
            // the two "1 day" entries appear between 12 and 13. For example, key 5 shows one hour
            // as 12 samples at 5 minutes.
            gprsBufferIntervalList = new Dictionary<byte, string>
            {
                { (byte)2,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes10Str, 2, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)3,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes15Str, 3, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)4,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes30Str, 6, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)5,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hour1Str, 12, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)6,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours2Str, 24, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)7,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours3Str, 36, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)8,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours4Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)9,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours6Str, 36, Resources.StrLocal.Samples, Resources.StrLocal.Minutes10Str) },
                { (byte)10, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours8Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes10Str) },
                { (byte)11, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours12Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes15Str) },
                { (byte)12, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Day1Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes30Str) },
                { (byte)17, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Day1Str, 6, Resources.StrLocal.Samples, Resources.StrLocal.Hours4Str) },
                { (byte)16, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Day1Str, 4, Resources.StrLocal.Samples, Resources.StrLocal.Hours6Str) },
                { (byte)13, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Days2Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Hour1Str) },
                { (byte)14, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Days3Str, 36, Resources.StrLocal.Samples, Resources.StrLocal.Hours2Str) },
                { (byte)15, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Days7Str, 42, Resources.StrLocal.Samples, Resources.StrLocal.Hours4Str) }
            };

            // This matches gprsBufferIntervalList but adds key 1, which is 10 minutes as 5 samples
            // at 2 minutes. It is the only entry with a 2-minute sampling step. All other keys and
            // labels are identical, so edit both lists together.
            gprsBufferIntervalListSpec = new Dictionary<byte, string>
            {
                { (byte)1,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes10Str, 5, Resources.StrLocal.Samples, Resources.StrLocal.Minutes2Str) },
                { (byte)2,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes10Str, 2, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)3,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes15Str, 3, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)4,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Minutes30Str, 6, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)5,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hour1Str, 12, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)6,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours2Str, 24, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)7,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours3Str, 36, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)8,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours4Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes5Str) },
                { (byte)9,  string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours6Str, 36, Resources.StrLocal.Samples, Resources.StrLocal.Minutes10Str) },
                { (byte)10, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours8Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes10Str) },
                { (byte)11, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Hours12Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes15Str) },
                { (byte)12, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Day1Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Minutes30Str) },
                { (byte)17, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Day1Str, 6, Resources.StrLocal.Samples, Resources.StrLocal.Hours4Str) },
                { (byte)16, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Day1Str, 4, Resources.StrLocal.Samples, Resources.StrLocal.Hours6Str) },
                { (byte)13, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Days2Str, 48, Resources.StrLocal.Samples, Resources.StrLocal.Hour1Str) },
                { (byte)14, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Days3Str, 36, Resources.StrLocal.Samples, Resources.StrLocal.Hours2Str) },
                { (byte)15, string.Format("{0}  ({1} {2}/{3})", Resources.StrLocal.Days7Str, 42, Resources.StrLocal.Samples, Resources.StrLocal.Hours4Str) }
            };
        }

        private void InitializeJsonVersionList()
        {
            // A new dictionary is built on every call. Insertion order is the order a bound
            // selector shows the versions, so version 255 ("latest") is added last and stays at
            // the end.
            jsonVersionList = new Dictionary<byte, string>();
            jsonVersionList.Add(0, Resources.StrLocal.InitialVersionStr + " (FW 0.0.90)");
            jsonVersionList.Add(1, Resources.StrLocal.VersionStr + " 1 (" + Resources.StrLocal.SinceStr + " FW 0.0.92)");
            jsonVersionList.Add(2, Resources.StrLocal.VersionStr + " 2 (" + Resources.StrLocal.SinceStr + " FW 0.0.94)");
            jsonVersionList.Add(3, Resources.StrLocal.VersionStr + " 3 (" + Resources.StrLocal.SinceStr + " FW 0.0.101)");
            // Version entries 4 to 7 are added only when Data is a ConfigurationULogger whose
            // matching firmware check is false. When Data is any other Configuration type, the
            // list holds only versions 0 to 3 plus 255.
            if (Data is ConfigurationULogger && !(Data as ConfigurationULogger).IsFwLess116)
            {
                jsonVersionList.Add(4, Resources.StrLocal.VersionStr + " 4 (" + Resources.StrLocal.SinceStr + " FW 0.0.116)");
            }
            if (Data is ConfigurationULogger && !(Data as ConfigurationULogger).IsFwLess118)
            {
                jsonVersionList.Add(5, Resources.StrLocal.VersionStr + " 5 (" + Resources.StrLocal.SinceStr + " FW 0.0.118)");
            }
            if (Data is ConfigurationULogger && !(Data as ConfigurationULogger).IsFwLess129)
            {
                jsonVersionList.Add(6, Resources.StrLocal.VersionStr + " 6 (" + Resources.StrLocal.SinceStr + " FW 0.0.129)");
            }
            if (Data is ConfigurationULogger && !(Data as ConfigurationULogger).IsFwLessXConfId)
            {
                jsonVersionList.Add(7, Resources.StrLocal.VersionStr + " 7 (" + Resources.StrLocal.SinceStr + " FW 0.0.XConfId)");
            }
            // Key 255 equals JSON_VERSION_NEWEST and byte.MaxValue. If a real format version ever
            // reaches 255, it will collide with this key, and Add will throw ArgumentException.
            jsonVersionList.Add(255, Resources.StrLocal.LatestStr);//byte.MaxValue
        }

        private void InitializeMembers()
        {
            InitializeGprsCommonIntervalList();
            InitializeGprsBufferIntervalList();
            // This reads Data, which the base constructor set before InitializeMembers runs. It is
            // evaluated once, so a later firmware change on Data does not refresh JsonVersionList.
            InitializeJsonVersionList();
        }
        #endregion

        #region constructor
        public ULoggerRangesModel(Configuration data) : base(data)
        {
            // The three lists are built once here and exposed only through getters. Callers that
            // edit a returned dictionary change the shared instance seen by every binding.
            InitializeMembers();
        }
        #endregion
    }
}
