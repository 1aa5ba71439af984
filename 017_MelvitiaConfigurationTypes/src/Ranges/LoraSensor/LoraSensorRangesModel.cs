using Melvitia.Configuration.Types.Resources;
using Melvitia.Configuration.Types.LoraSensor;
using System.Collections.Generic;

namespace Melvitia.Configuration.Types.Ranges.LoraSensor
{
  /// <summary>
  /// Option lists for the LoraSensor configuration screens, built once in the constructor; each key
  /// is the byte stored in the configuration and each value is the localized text shown for it.
  /// The repo gives no LoraSensor codes: the keys are plain sequential ones.
  /// </summary>
  public class LoraSensorRangesModel : RangesModel
  {
    private Dictionary<byte, string> alarmDelayList;
    private Dictionary<byte, string> alarmCO2DelayList;
    private Dictionary<byte, string> msgSendingIntervalList;
    private Dictionary<byte, string> measurementIntervalList;

    public Dictionary<byte, string> AlarmDelayList { get { return alarmDelayList; } }
    public Dictionary<byte, string> AlarmCO2DelayList { get { return alarmCO2DelayList; } }
    public Dictionary<byte, string> MsgSendingIntervalList { get { return msgSendingIntervalList; } }
    public Dictionary<byte, string> MeasurementIntervalList { get { return measurementIntervalList; } }

    private void InitializeAlarmDelayList()
    {
      alarmDelayList = new Dictionary<byte, string>() {
          {0, StrLocal.Immediately},
          {1, StrLocal.Minute1Str},
          {2, StrLocal.Minutes5Str},
          {3, StrLocal.Minutes30Str}
        };
    }

    private void InitializeAlarmCO2DelayList()
    {
      // The CO2 alarm delay offers only Immediately and 30 minutes, under the same codes.
      alarmCO2DelayList = new Dictionary<byte, string>() {
          {0, StrLocal.Immediately},
          {3, StrLocal.Minutes30Str},
        };
    }

    private void InitializeMsgSendingIntervalList()
    {
      msgSendingIntervalList = new Dictionary<byte, string>() {
          {0, StrLocal.Minutes10Str},
          {1, StrLocal.Minutes15Str},
          {2, StrLocal.Minutes30Str},
          {3, StrLocal.Hour1Str},
          {4, StrLocal.Hours3Str},
          {5, StrLocal.Hours6Str},
          {6, StrLocal.Hours12Str},
          {7, StrLocal.Hours24Str}
        };
    }

    private void InitializeMeasIntervalList()
    {
      measurementIntervalList = new Dictionary<byte, string>() {
          {0, StrLocal.Seconds10Str},
          {1, StrLocal.Minute1Str},
      };
    }

    public LoraSensorRangesModel(ConfigurationLoraSensor aData)
      : base(aData)
    {
      InitializeAlarmDelayList();
      InitializeAlarmCO2DelayList();
      InitializeMsgSendingIntervalList();
      InitializeMeasIntervalList();
    }
  }
}
