using Melvitia.Configuration.Types.Resources;
using Melvitia.Configuration.Types.SgxSensor;
using Melvitia.Configuration.Types.Ranges;
using System.Collections.Generic;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.Ranges.SgxSensor
{
  /// <summary>
  /// Option lists for the SgxSensor configuration screens, built once in the constructor; each key
  /// is the byte or enum value stored in the configuration and each value is the localized text
  /// shown for it.
  /// </summary>
  public class SgxSensorRangesModel : RangesModel
  {
    private Dictionary<byte, string> alarmDelayList;
    private Dictionary<byte, string> alarmCO2DelayList;
    private Dictionary<byte, string> msgSendingIntervalList;
    private Dictionary<byte, string> binarStatesList;
    private Dictionary<byte, string> performanceList;
    private Dictionary<SgxSensorMeasurementIntervalEnum, string> measurementIntervalList;
    private Dictionary<RecordModeEnum, string> measurementModeList;

    public Dictionary<byte, string> AlarmDelayList { get { return alarmDelayList; } }
    public Dictionary<byte, string> AlarmCO2DelayList { get { return alarmCO2DelayList; } }
    public Dictionary<byte, string> MsgSendingIntervalList { get { return msgSendingIntervalList; } }
    public Dictionary<byte, string> BinarStatesList { get { return binarStatesList; } }
    public Dictionary<byte, string> PerformanceList { get { return performanceList; } }
    public Dictionary<SgxSensorMeasurementIntervalEnum, string> MeasurementIntervalList { get { return measurementIntervalList; } }
    public Dictionary<RecordModeEnum, string> MeasurementModeList { get { return measurementModeList; } }

    private void InitializeAlarmDelayList()
    {
      // Keys are the SensorAlarmDelay values cast to byte, so the stored setting and the selected
      // option share one number.
      alarmDelayList = new Dictionary<byte, string>() {
          {(byte)SgxSensorChannelHelper.SensorAlarmDelay.Immediately, StrLocal.Immediately},
          {(byte)SgxSensorChannelHelper.SensorAlarmDelay.min_1, StrLocal.Minute1Str},
          {(byte)SgxSensorChannelHelper.SensorAlarmDelay.min_5, StrLocal.Minutes5Str},
          {(byte)SgxSensorChannelHelper.SensorAlarmDelay.min_30, StrLocal.Minutes30Str}
        };
    }

    private void InitializeAlarmCO2DelayList()
    {
      // The CO2 alarm delay offers only two of the four general delays, Immediately and 30
      // minutes.
      alarmCO2DelayList = new Dictionary<byte, string>() {
          {(byte)SgxSensorChannelHelper.SensorAlarmDelay.Immediately, StrLocal.Immediately},
          {(byte)SgxSensorChannelHelper.SensorAlarmDelay.min_30, StrLocal.Minutes30Str},
        };
    }

    private void InitializeMsgSendingIntervalList()
    {
      // Reads Data, so the base constructor must have set it before this runs; if Data is not a
      // ConfigurationSgxSensor, the cast yields null and the call throws.
      msgSendingIntervalList = new Dictionary<byte, string>() {

          { (byte)SgxSensorChannelHelper.SensorBtTxInterval.minutes10, StrLocal.Minutes10Str}, 
          {
        (byte)SgxSensorChannelHelper.SensorBtTxInterval.minutes15,
        (Data as ConfigurationSgxSensor).IsFWLess52 ? StrLocal.Minutes15Str : StrLocal.Minutes20Str},
          {(byte)SgxSensorChannelHelper.SensorBtTxInterval.minutes30, StrLocal.Minutes30Str},
          {(byte)SgxSensorChannelHelper.SensorBtTxInterval.hour1, StrLocal.Hour1Str},
          {(byte)SgxSensorChannelHelper.SensorBtTxInterval.hours3, StrLocal.Hours3Str},
          {(byte)SgxSensorChannelHelper.SensorBtTxInterval.hours6, StrLocal.Hours6Str},
          {(byte)SgxSensorChannelHelper.SensorBtTxInterval.hours12, StrLocal.Hours12Str},
          {(byte)SgxSensorChannelHelper.SensorBtTxInterval.hours24, StrLocal.Hours24Str}
        };
    }

    private void InitializeBinarStatesList()
    {
      // Takes the dictionary from the helper as is rather than building a new one here.
      binarStatesList = SgxSensorChannelHelper.GetBinarStatesRange();
    }

    private void InitializePerformanceList()
    {
      // The key is the radio power in dBm, from 0x00 = 0 dBm up to 0x0E = 14 dBm.
      performanceList = new Dictionary<byte, string>() {
          {0x00, "0 dBm"}, {0x01, "1 dBm"}, {0x02, "2 dBm"}, {0x03, "3 dBm"}, {0x04, "4 dBm"}, {0x05, "5 dBm"}, {0x06, "6 dBm"}, 
          {0x07, "7 dBm"}, {0x08, "8 dBm"}, {0x09, "9 dBm"}, {0x0A, "10 dBm"}, {0x0B, "11 dBm"}, {0x0C, "12 dBm"}, {0x0D, "13 dBm"}, 
          {0x0E, "14 dBm"}
      };
    }
    

    private void InitializeMeasIntervalList()
    {
      measurementIntervalList = new Dictionary<SgxSensorMeasurementIntervalEnum, string>() {
          {SgxSensorMeasurementIntervalEnum.sec10, StrLocal.Seconds10Str},
          {SgxSensorMeasurementIntervalEnum.min1, StrLocal.Minute1Str},
      };
    }

    private void InitializeMeasModeList()
    {
      measurementModeList = new Dictionary<RecordModeEnum, string>() {
          {RecordModeEnum.sample, StrLocal.RecordMode1},
          {RecordModeEnum.avgMinMax, StrLocal.RecordMode3},
      };

    }

    /// <summary>
    /// The lists are built only here, so a label that depends on Data, such as the transmit
    /// interval text, does not change if Data changes later.
    /// </summary>
    public SgxSensorRangesModel(Configuration aData)
      : base(aData)
    {
      InitializeAlarmDelayList();
      InitializeAlarmCO2DelayList();
      // Needs Data from the base constructor to choose the label for the 15-minute interval.
      InitializeMsgSendingIntervalList();
      InitializeBinarStatesList();
      InitializePerformanceList();
      InitializeMeasIntervalList();
      InitializeMeasModeList();
    }
  }
}
