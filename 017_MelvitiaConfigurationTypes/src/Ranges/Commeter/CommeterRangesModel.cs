using System.Collections.Generic;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.Types.Ranges.Commeter
{
  /// <summary>
  /// Option lists for Commeter configuration; the getters build new dictionaries on every call.
  /// </summary>
  public class CommeterRangesModel : RangesModel
  {
    public CommeterRangesModel(ConfigurationCommeter confData)
      : base (confData)
    {
     
    }
    public Dictionary<int, string> RecordInterval
    {
      get
      { 
        // Keys are seconds. This list matches the RSLogger list except that 20 and 30 seconds are
        // left out.
        return new Dictionary<int, string>(){
              {10,StrLocal.Seconds10Str},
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

    public Dictionary<RecordTypeCommeterEnum, string> RecordTypeList
    {
      get
      {
        // Recording is either periodic or manual; an alarm-only record type is not offered here.
        return new Dictionary<RecordTypeCommeterEnum, string>()
        {
          {RecordTypeCommeterEnum.common, StrLocal.RecordType1},
          {RecordTypeCommeterEnum.manual, StrLocal.RecordTypeManual}
        };
      }
    }
  
  }
}
