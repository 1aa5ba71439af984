using System;
using System.Collections.Generic;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.ConfigurationGUI.Models.MultiLogger
{
    /// <summary>
    /// Choice lists for the MultiLogger editor. Most getters build a new dictionary on every call.
    /// </summary>
    public class MultiLoggerRangesModel : RangesModel
    {
        const int C_ML_KIND_M1140 = 1;
        const int C_ML_KIND_M1200 = 2;                             
        const int C_ML_KIND_M1220 = 3;    
        const int C_ML_KIND_M1320 = 4;               
        const int C_ML_KIND_M1321 = 5;   
        const int C_ML_KIND_M1322 = 6;      
        const int C_ML_KIND_M1323 = 7;   
        const int C_ML_KIND_M1300 = 8;  
        const int C_ML_KIND_M1440 = 9;

        public MultiLoggerRangesModel(ConfigurationMultiLogger dataML) : base(dataML) { }

        public ConfigurationMultiLogger DataML { get { return Data as ConfigurationMultiLogger; } }

        public Dictionary<RecordBinarPolarityForControllingEnum, string> RecordBinarPolaritiesForControlling
        {
            get
            {
                // Labels come from the configuration's own binary-state descriptions, not from
                // resources, so they follow the text set for input A.
                return new Dictionary<RecordBinarPolarityForControllingEnum, string>()
                {
                    { RecordBinarPolarityForControllingEnum.ActiveFalse, DataML.BinaryStateFalseDescriptionA },
                    { RecordBinarPolarityForControllingEnum.ActiveTrue, DataML.BinaryStateTrueDescriptionA }
                };
            }
        }

        public Dictionary<RecordTypeEnum, string> RecordTypeList(List<DeviceInput> inputs)
        {
            Dictionary<RecordTypeEnum, string> rts = new Dictionary<RecordTypeEnum, string>()
            {
                { RecordTypeEnum.DISABLED, Resources.StrLocal.RecordType1 },
                { RecordTypeEnum.ENABLED, Resources.StrLocal.RecordType2 }
            };
            // The third record type is offered only when there are more than three inputs and the
            // third input (index 2) is a binary probe whose DataValue is 48. Otherwise only
            // disabled and enabled are offered. A null inputs list throws here.
            if ((inputs.Count > 3) && (inputs[2].Input.DataValue == 48) && 
                (inputs[2].IsProbeBinary))
            {
                rts.Add(RecordTypeEnum.ENABLED_USE_BINARY_AS_CONTACTOR, Resources.StrLocal.RecordType3);
            }

            return rts;
        }

        public Dictionary<LEDOptionEnum, string> LEDOptionList
        {
            get
            {
                return new Dictionary<LEDOptionEnum, string>()
                {
                    { LEDOptionEnum.ALWAYS_BLINK, Resources.StrLocal.LEDOption1 },
                    { LEDOptionEnum.NO_BLINK_AFTER_INITIAL, Resources.StrLocal.LEDOption2 }
                };
            }
        }

        public Dictionary<AcousticSignalVolumeEnum, string> AcousticVolumeList
        {
            get
            {
                return new Dictionary<AcousticSignalVolumeEnum, string>()
                {
                    { AcousticSignalVolumeEnum.Low, Resources.StrLocal.LowStr },
                    { AcousticSignalVolumeEnum.High, Resources.StrLocal.HighStr }
                };
            }
        }

        public Dictionary<BatteryTypeEnum, string> BatteryTypeValues
        {
            get
            {
                return new Dictionary<BatteryTypeEnum, string>()
                {
                    { BatteryTypeEnum.Alkaline, Resources.StrLocal.BatteryType1 },
                    { BatteryTypeEnum.Ion, Resources.StrLocal.BatteryType2 }
                };
            }
        }

        public Dictionary<RS232SpeedEnum, string> CommSpeedValues
        {
            get
            {
                // Keys are enum members, and the labels give the baud rate as plain text that is
                // not localized.
                return new Dictionary<RS232SpeedEnum, string>()
                {
                    { RS232SpeedEnum.Speed_115200, "115200 Bd" },
                    { RS232SpeedEnum.Speed_230400, "230400 Bd" }
                };
            }
        }

        /// <summary>
        /// Keys 0 to 7 are codes for 1 to 24 hours, and 255 marks the option as unused. Because the
        /// keys are not contiguous, a value cannot be used as an index.
        /// </summary>
        public Dictionary<byte, string> PowerEthBatteryWakeUpIntervalValues
        {
            get
            {
                return new Dictionary<byte, string>()
                {
                    { 0, Resources.StrLocal.Hour1Str},
                    { 1, Resources.StrLocal.Hours2Str },
                    { 2, Resources.StrLocal.Hours3Str },
                    { 3, Resources.StrLocal.Hours4Str },
                    { 4, Resources.StrLocal.Hours6Str },
                    { 5, Resources.StrLocal.Hours8Str },
                    { 6, Resources.StrLocal.Hours12Str },
                    { 7, Resources.StrLocal.Hours24Str },
                    { 255, Resources.StrLocal.UnusedStr }
                };
            }
        }

        public Dictionary<byte, string> ModemHourValues
        {
            get
            {
                // Keys are hours of the day, 0 to 23. Only the date's time part is used, and each
                // label is formatted with the current culture's short time pattern, such as 1:00
                // AM or 01:00. Hour 0 uses a localized midnight label instead.
                return new Dictionary<byte, string>()
                {
                    { 0, Resources.StrLocal.MidnightStr },
                    { 1, new DateTime(2015, 1, 1, 1, 0, 0).ToShortTimeString() },
                    { 2, new DateTime(2015, 1, 1, 2, 0, 0).ToShortTimeString() },
                    { 3, new DateTime(2015, 1, 1, 3, 0, 0).ToShortTimeString() },
                    { 4, new DateTime(2015, 1, 1, 4, 0, 0).ToShortTimeString() },
                    { 5, new DateTime(2015, 1, 1, 5, 0, 0).ToShortTimeString() },
                    { 6, new DateTime(2015, 1, 1, 6, 0, 0).ToShortTimeString() },
                    { 7, new DateTime(2015, 1, 1, 7, 0, 0).ToShortTimeString() },
                    { 8, new DateTime(2015, 1, 1, 8, 0, 0).ToShortTimeString() },
                    { 9, new DateTime(2015, 1, 1, 9, 0, 0).ToShortTimeString() },
                    { 10, new DateTime(2015, 1, 1, 10, 0, 0).ToShortTimeString() },
                    { 11, new DateTime(2015, 1, 1, 11, 0, 0).ToShortTimeString() },
                    { 12, new DateTime(2015, 1, 1, 12, 0, 0).ToShortTimeString() },
                    { 13, new DateTime(2015, 1, 1, 13, 0, 0).ToShortTimeString() },
                    { 14, new DateTime(2015, 1, 1, 14, 0, 0).ToShortTimeString() },
                    { 15, new DateTime(2015, 1, 1, 15, 0, 0).ToShortTimeString() },
                    { 16, new DateTime(2015, 1, 1, 16, 0, 0).ToShortTimeString() },
                    { 17, new DateTime(2015, 1, 1, 17, 0, 0).ToShortTimeString() },
                    { 18, new DateTime(2015, 1, 1, 18, 0, 0).ToShortTimeString() },
                    { 19, new DateTime(2015, 1, 1, 19, 0, 0).ToShortTimeString() },
                    { 20, new DateTime(2015, 1, 1, 20, 0, 0).ToShortTimeString() },
                    { 21, new DateTime(2015, 1, 1, 21, 0, 0).ToShortTimeString() },
                    { 22, new DateTime(2015, 1, 1, 22, 0, 0).ToShortTimeString() },
                    { 23, new DateTime(2015, 1, 1, 23, 0, 0).ToShortTimeString() }
                };
            }
        }

        public Dictionary<int, string> DataLinkRecordDownloadIntervals
        {
            get
            {
                // Keys are minutes. For example, 1440 is 1 day and 43200 is 30 days.
                Dictionary<int, string> dlrdiDictionary = new Dictionary<int, string>();
                dlrdiDictionary.Add(15, Resources.StrLocal.Minutes15Str);
                dlrdiDictionary.Add(30, Resources.StrLocal.Minutes30Str);
                dlrdiDictionary.Add(60, Resources.StrLocal.Hour1Str);
                dlrdiDictionary.Add(180, Resources.StrLocal.Hours3Str);
                dlrdiDictionary.Add(360, Resources.StrLocal.Hours6Str);
                dlrdiDictionary.Add(720, Resources.StrLocal.Hours12Str);
                dlrdiDictionary.Add(1440, Resources.StrLocal.Day1Str);
                dlrdiDictionary.Add(2880, Resources.StrLocal.Days2Str);
                dlrdiDictionary.Add(4320, Resources.StrLocal.Days3Str);
                dlrdiDictionary.Add(10080, Resources.StrLocal.Days7Str);
                dlrdiDictionary.Add(20160, Resources.StrLocal.Days14Str);
                dlrdiDictionary.Add(43200, Resources.StrLocal.Days30Str);
                return dlrdiDictionary;
            }
        }

        public Dictionary<int, string> DataLinkOnlineIntervals
        {
            get
            {
                // Keys are seconds. For example, 10800 is 3 hours. Note that this uses a different
                // unit from the download intervals.
                Dictionary<int, string> dloiDictionary = new Dictionary<int, string>();
                dloiDictionary.Add(10, Resources.StrLocal.Seconds10Str);
                dloiDictionary.Add(20, Resources.StrLocal.Seconds20Str);
                dloiDictionary.Add(30, Resources.StrLocal.Seconds30Str);
                dloiDictionary.Add(60, Resources.StrLocal.Minute1Str);
                dloiDictionary.Add(300, Resources.StrLocal.Minutes5Str);
                dloiDictionary.Add(600, Resources.StrLocal.Minutes10Str);
                dloiDictionary.Add(900, Resources.StrLocal.Minutes15Str);
                dloiDictionary.Add(1800, Resources.StrLocal.Minutes30Str);
                dloiDictionary.Add(3600, Resources.StrLocal.Hour1Str);
                dloiDictionary.Add(10800, Resources.StrLocal.Hours3Str);
                dloiDictionary.Add(21600, Resources.StrLocal.Hours6Str);
                dloiDictionary.Add(43200, Resources.StrLocal.Hours12Str);
                return dloiDictionary;
            }
        }
    }
}
