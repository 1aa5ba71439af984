using System.Collections.Generic;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Configuration.Types.RSLogger;

namespace Melvitia.Configuration.Types.Ranges.RSLogger
{
  /// <summary>
  /// Option lists for the RSLogger configuration; every getter builds a new dictionary, so callers
  /// can modify the result without affecting other callers.
  /// </summary>
  public class RSLoggerRangesModel : RangesModel
  {
    public RSLoggerRangesModel(ConfigurationRSLogger confData)
      : base(confData)
    {
    }
    /// <summary>
    /// Null when Data is not a ConfigurationRSLogger.
    /// </summary>
    public ConfigurationRSLogger confDataRSLogger { get { return (this.Data as ConfigurationRSLogger); } }
    /// <summary>
    /// Keys are the recording interval in seconds, for example 3600 = 1 hour and 86400 = 24 hours;
    /// the order of the entries is the order in which they are listed.
    /// </summary>
    public Dictionary<int, string> RecordInterval
    {
      get {
            return new Dictionary<int, string>(){
              {10,StrLocal.Seconds10Str},
              {20,StrLocal.Seconds20Str},
              {30,StrLocal.Seconds30Str},
              {60,StrLocal.Minute1Str},
              {120,StrLocal.Minutes2Str},
              {180,StrLocal.Minutes3Str},
              {240,StrLocal.Minutes4Str},
              {300,StrLocal.Minutes5Str},
              {600,StrLocal.Minutes10Str},
              {900,StrLocal.Minutes15Str},
              {1200,StrLocal.Minutes20Str},
              {1800,StrLocal.Minutes30Str},
              {3600,StrLocal.Hour1Str},
              {7200,StrLocal.Hours2Str},
              {10800,StrLocal.Hours3Str},
              {14400,StrLocal.Hours4Str},
              {21600,StrLocal.Hours6Str},
              {28800,StrLocal.Hours8Str},
              {43200,StrLocal.Hours12Str},
              {86400,StrLocal.Hours24Str}
            };
      }
    }
   
    /// <summary>
    /// Record types offered for this device: always-on recording or recording during an alarm only.
    /// </summary>
    public Dictionary<RecordTypeRSLoggerEnum, string> RecordTypeList
    {
      get
      {
        return new Dictionary<RecordTypeRSLoggerEnum, string>()
        {
          {RecordTypeRSLoggerEnum.common, StrLocal.RecordType1},
          {RecordTypeRSLoggerEnum.onAlarmOnly, StrLocal.RecordType2}
        };
      }
    }

    /// <summary>
    /// Sets how the state of the external signal is read: whether the unswitched state counts as
    /// OFF or the switched state counts as ON.
    /// </summary>
    public Dictionary<ExternalSignalPolarityEnum, string> ExternalSignalPolarityList
    {
      get
      {
        return new Dictionary<ExternalSignalPolarityEnum, string>()
        {
          {ExternalSignalPolarityEnum.unswitched_as_OFF,StrLocal.ExtSigPolarityUnswitched},
          {ExternalSignalPolarityEnum.switched_as_ON, StrLocal.ExtSigPolaritySwitched}
        };
      }
    }
  }
}
