using System;
using System.Collections.Generic;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.Ranges.MultiLogger
{
  /// <summary>
  /// Option lists for MultiLogger configuration; the getters build new dictionaries on every call.
  /// </summary>
  public class MultiLoggerRangesModel : RangesModel
  {
    #region Const

    /// <summary>
    /// Numeric codes for the device kinds; they are private and not referenced in this class.
    /// </summary>
    private const int C_ML_KIND_M1140 = 1;
    private const int C_ML_KIND_M1200 = 2;
    private const int C_ML_KIND_M1220 = 3;
    private const int C_ML_KIND_M1320 = 4;
    private const int C_ML_KIND_M1321 = 5;
    private const int C_ML_KIND_M1322 = 6;
    private const int C_ML_KIND_M1323 = 7;
    private const int C_ML_KIND_M1300 = 8;
    private const int C_ML_KIND_M1440 = 9;
    
    #endregion

    public MultiLoggerRangesModel(ConfigurationMultiLogger dataML)
      : base(dataML)
    {
    }

    /// <summary>
    /// Null when Data is not a ConfigurationMultiLogger; getters that read it then throw.
    /// </summary>
    public ConfigurationMultiLogger DataML
    {
      get { return (this.Data as ConfigurationMultiLogger); }
    }

    // Common ranges

    public Dictionary<RecordBinarPolarityForControllingEnum, string> RecordBinarPolaritiesForControlling
    {
      get
      {
        // Labels come from the configuration's binary state descriptions rather than fixed
        // localized text.
        return new Dictionary<RecordBinarPolarityForControllingEnum, string>()
        {
          {RecordBinarPolarityForControllingEnum.recordInLow, DataML.BinaryStateFalseDescriptionA},
          {RecordBinarPolarityForControllingEnum.recordInHigh, DataML.BinaryStateTrueDescriptionA}
        };
      }
    }

    /// <summary>
    /// The list of record types depends on the connected inputs; inputs must not be null.
    /// </summary>
    public Dictionary<RecordTypeEnum, string> RecordTypeList(List<DeviceInput> inputs)
    {
      var list = new Dictionary<RecordTypeEnum, string>()
      {
        { RecordTypeEnum.common, StrLocal.RecordType1 },
        { RecordTypeEnum.onAlarmOnly, StrLocal.RecordType2 }
      };
      // The option to control recording from a binary input is added only when there are more than
      // three inputs and the third, at index 2, is a binary input with a binary probe. Checking
      // the count first keeps inputs[2] within range.
      if ((inputs.Count > 3) && (inputs[2].Input.DataValue == (byte)ConnectorTypeSupportEnum.BinIn) && inputs[2].IsProbeBinary){
        list.Add(RecordTypeEnum.controlledByBinaryInput, StrLocal.RecordType3);
      }

      return list;
    }

    public Dictionary<LEDOptionEnum, string> LEDOptionList
    {
      get
      {
        return new Dictionary<LEDOptionEnum, string>()
        {
          {LEDOptionEnum.redOrange, StrLocal.LEDOption1 },
          {LEDOptionEnum.redOrangeGreen, StrLocal.LEDOption2 }
        };
      }
    }

    public Dictionary<AcousticSignalVolumeEnum, string> AcousticVolumeList
    {
      get
      {
        return new Dictionary<AcousticSignalVolumeEnum, string>()
        {
          { AcousticSignalVolumeEnum.volumeLow, StrLocal.LowStr},
          { AcousticSignalVolumeEnum.volumeHigh, StrLocal.HighStr}
        };
      }
    }

    public Dictionary<BatteryTypeEnum, string> BatteryTypeValues
    {
      get
      {
        return new Dictionary<BatteryTypeEnum, string> {
          { BatteryTypeEnum.alcaline, StrLocal.BatteryType1},
          { BatteryTypeEnum.niMhRechargeable, StrLocal.BatteryType2} };

      }
    }

    // M1220 ranges

    public Dictionary<RS232SpeedEnum, string> CommSpeedValues
    {
      get
      {
        return new Dictionary<RS232SpeedEnum, string> {
          {RS232SpeedEnum.speed115200, "115200 Bd"},
          {RS232SpeedEnum.speed230400, "230400 Bd"}
        };
      }
    }

    /// <summary>
    /// Keys 0x00 to 0x07 select a wake-up interval from 1 to 24 hours, and 0xFF means unused, so
    /// the keys are not consecutive.
    /// </summary>
    public Dictionary<byte, string> PowerEthBatteryWakeUpIntervalValues
    {
      get
      {
        return new Dictionary<byte, string> {
          { 0x00, StrLocal.Hour1Str },
          { 0x01, StrLocal.Hours2Str },
          { 0x02, StrLocal.Hours3Str },
          { 0x03, StrLocal.Hours4Str },
          { 0x04, StrLocal.Hours6Str },
          { 0x05, StrLocal.Hours8Str },
          { 0x06, StrLocal.Hours12Str },
          { 0x07, StrLocal.Hours24Str },
          { 0xFF, StrLocal.UnusedStr },
        };
      }
    }

    /// <summary>
    /// Key is the hour of the day, 0 to 23. Hour 0 shows the midnight text; the other hours are
    /// formatted with the current culture's short time pattern. Only the time part of the fixed
    /// date is used.
    /// </summary>
    public Dictionary<byte, string> ModemHourValues
    {
      get
      {
        return new Dictionary<byte, string> {
          { 0, StrLocal.MidnightStr},
          { 1, new DateTime(2015, 1, 1, 1, 0, 0).ToShortTimeString()},
          { 2, new DateTime(2015, 1, 1, 2, 0, 0).ToShortTimeString()},
          { 3, new DateTime(2015, 1, 1, 3, 0, 0).ToShortTimeString()},
          { 4, new DateTime(2015, 1, 1, 4, 0, 0).ToShortTimeString()},
          { 5, new DateTime(2015, 1, 1, 5, 0, 0).ToShortTimeString()},
          { 6, new DateTime(2015, 1, 1, 6, 0, 0).ToShortTimeString()},
          { 7, new DateTime(2015, 1, 1, 7, 0, 0).ToShortTimeString()},
          { 8, new DateTime(2015, 1, 1, 8, 0, 0).ToShortTimeString()},
          { 9, new DateTime(2015, 1, 1, 9, 0, 0).ToShortTimeString()},
          { 10, new DateTime(2015, 1, 1, 10, 0, 0).ToShortTimeString()},
          { 11, new DateTime(2015, 1, 1, 11, 0, 0).ToShortTimeString()},
          { 12, new DateTime(2015, 1, 1, 12, 0, 0).ToShortTimeString()},
          { 13, new DateTime(2015, 1, 1, 13, 0, 0).ToShortTimeString()},
          { 14, new DateTime(2015, 1, 1, 14, 0, 0).ToShortTimeString()},
          { 15, new DateTime(2015, 1, 1, 15, 0, 0).ToShortTimeString()},
          { 16, new DateTime(2015, 1, 1, 16, 0, 0).ToShortTimeString()},
          { 17, new DateTime(2015, 1, 1, 17, 0, 0).ToShortTimeString()},
          { 18, new DateTime(2015, 1, 1, 18, 0, 0).ToShortTimeString()},
          { 19, new DateTime(2015, 1, 1, 19, 0, 0).ToShortTimeString()},
          { 20, new DateTime(2015, 1, 1, 20, 0, 0).ToShortTimeString()},
          { 21, new DateTime(2015, 1, 1, 21, 0, 0).ToShortTimeString()},
          { 22, new DateTime(2015, 1, 1, 22, 0, 0).ToShortTimeString()},
          { 23, new DateTime(2015, 1, 1, 23, 0, 0).ToShortTimeString()}
        };
      }
    }

    // M1300 ranges

    public Dictionary<int, string> DataLinkRecordDownloadIntervals
    {
      // Keys are minutes, for example 1440 = 1 day and 43200 = 30 days.
      get
      {
        return new Dictionary<int, string> {
                { 15, StrLocal.Minutes15Str},
                { 30, StrLocal.Minutes30Str},
                { 60, StrLocal.Hour1Str},
                { 180, StrLocal.Hours3Str},
                { 360, StrLocal.Hours6Str},
                { 720, StrLocal.Hours12Str},
                { 1440, StrLocal.Day1Str},
                { 2880, StrLocal.Days2Str},
                { 4320, StrLocal.Days3Str},
                { 10080, StrLocal.Days7Str},
                { 20160, StrLocal.Days14Str},
                { 43200, StrLocal.Days30Str},
        };
      }
    }

    public Dictionary<int, string> DataLinkOnlineIntervals
    {
      get
      {
        // Keys are seconds, for example 60 = 1 minute and 43200 = 12 hours; this differs from the
        // download intervals, which are in minutes.
        return new Dictionary<int, string> {
                { 10, StrLocal.Seconds10Str},
                { 20, StrLocal.Seconds20Str},
                { 30, StrLocal.Seconds30Str},
                { 60, StrLocal.Minute1Str},
                { 300, StrLocal.Minutes5Str},
                { 600, StrLocal.Minutes10Str},
                { 900, StrLocal.Minutes15Str},
                { 1800, StrLocal.Minutes30Str},
                { 3600, StrLocal.Hour1Str},
                { 10800, StrLocal.Hours3Str},
                { 21600, StrLocal.Hours6Str},
                { 43200, StrLocal.Hours12Str},
        };
      }
    }
 }
}
