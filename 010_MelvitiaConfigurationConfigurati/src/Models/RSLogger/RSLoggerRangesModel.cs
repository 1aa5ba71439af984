using System.Collections.Generic;
using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.ConfigurationGUI.Models.RSLogger
{
    /// <summary>
    /// Choice lists for the RSLogger editor. Every getter returns a new dictionary, so edits to a
    /// returned list are not kept.
    /// </summary>
    public class RSLoggerRangesModel : RangesModel
    {
        public RSLoggerRangesModel(ConfigurationRSLogger confData) : base(confData) { }

        /// <summary>
        /// Null when Data is not a ConfigurationRSLogger.
        /// </summary>
        public ConfigurationRSLogger confDataRSLogger { get { return  Data as ConfigurationRSLogger; } }

        /// <summary>
        /// Keys are the record interval in seconds. For example, 3600 is 1 hour and 86400 is 24
        /// hours. The entries are added in ascending order, which gives the order they are listed
        /// in.
        /// </summary>
        public Dictionary<int, string> RecordInterval
        {
            get
            {
                Dictionary<int, string> rsLoggerRecordIntervalDictionary = new Dictionary<int, string>();
                rsLoggerRecordIntervalDictionary.Add(10, Resources.StrLocal.Seconds10Str);
                rsLoggerRecordIntervalDictionary.Add(20, Resources.StrLocal.Seconds20Str);
                rsLoggerRecordIntervalDictionary.Add(30, Resources.StrLocal.Seconds30Str);
                rsLoggerRecordIntervalDictionary.Add(60, Resources.StrLocal.Minute1Str);
                rsLoggerRecordIntervalDictionary.Add(120, Resources.StrLocal.Minutes2Str);
                rsLoggerRecordIntervalDictionary.Add(180, Resources.StrLocal.Minutes3Str);
                rsLoggerRecordIntervalDictionary.Add(240, Resources.StrLocal.Minutes4Str);
                rsLoggerRecordIntervalDictionary.Add(300, Resources.StrLocal.Minutes5Str);
                rsLoggerRecordIntervalDictionary.Add(600, Resources.StrLocal.Minutes10Str);
                rsLoggerRecordIntervalDictionary.Add(900, Resources.StrLocal.Minutes15Str);
                rsLoggerRecordIntervalDictionary.Add(1200, Resources.StrLocal.Minutes20Str);
                rsLoggerRecordIntervalDictionary.Add(1800, Resources.StrLocal.Minutes30Str);
                rsLoggerRecordIntervalDictionary.Add(3600, Resources.StrLocal.Hour1Str);
                rsLoggerRecordIntervalDictionary.Add(7200, Resources.StrLocal.Hours2Str);
                rsLoggerRecordIntervalDictionary.Add(10800, Resources.StrLocal.Hours3Str);
                rsLoggerRecordIntervalDictionary.Add(14400, Resources.StrLocal.Hours4Str);
                rsLoggerRecordIntervalDictionary.Add(21600, Resources.StrLocal.Hours6Str);
                rsLoggerRecordIntervalDictionary.Add(28800, Resources.StrLocal.Hours8Str);
                rsLoggerRecordIntervalDictionary.Add(43200, Resources.StrLocal.Hours12Str);
                rsLoggerRecordIntervalDictionary.Add(86400, Resources.StrLocal.Hours24Str);
                return rsLoggerRecordIntervalDictionary;
            }
        }

        public Dictionary<RecordTypeRSLoggerEnum, string> RecordTypeList
        {
            get
            {
                return new Dictionary<RecordTypeRSLoggerEnum, string>()
                {
                    { RecordTypeRSLoggerEnum.DISABLED, Resources.StrLocal.RecordType1 },
                    { RecordTypeRSLoggerEnum.EnabledWithDuration, Resources.StrLocal.RecordType2 }
                };
            }
        }

        public Dictionary<ExternalSignalPolarityEnum, string> ExternalSignalPolarityList
        {
            get
            {
                return new Dictionary<ExternalSignalPolarityEnum, string>()
                {
                    { ExternalSignalPolarityEnum.Unswitched, Resources.StrLocal.ExtSigPolarityUnswitched },
                    { ExternalSignalPolarityEnum.Switched, Resources.StrLocal.ExtSigPolaritySwitched }
                };
            }
        }
    }
}
