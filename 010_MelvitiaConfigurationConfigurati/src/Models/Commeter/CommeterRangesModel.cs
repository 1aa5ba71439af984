using Melvitia.Configuration.Types.Commeter;
using System.Collections.Generic;

namespace Melvitia.Configuration.ConfigurationGUI.Models.Commeter
{
    /// <summary>
    /// Choice lists for the Commeter editor. Every getter builds a new dictionary.
    /// </summary>
    public class CommeterRangesModel : RangesModel
    {
        public CommeterRangesModel(ConfigurationCommeter confData) : base(confData) { }

        /// <summary>
        /// Keys are seconds. This is the RSLogger list without 20 and 30 seconds, so values in 60
        /// to 86400 match it.
        /// </summary>
        public Dictionary<int, string> RecordInterval
        {
            get
            {
                Dictionary<int, string> rsLoggerRecordIntervalDictionary = new Dictionary<int, string>();
                rsLoggerRecordIntervalDictionary.Add(10, Resources.StrLocal.Seconds10Str);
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

        public Dictionary<RecordTypeCommeterEnum, string> RecordTypeList
        {
            get
            {
                // The second option is labeled as manual recording, and the enum member ties it to
                // binary input 1.
                return new Dictionary<RecordTypeCommeterEnum, string>()
                {
                    { RecordTypeCommeterEnum.DISABLED, Resources.StrLocal.RecordType1},
                    { RecordTypeCommeterEnum.Enabled_BINARY_IN1, Resources.StrLocal.RecordTypeManual}
                };
            }
        }
    }
}
