/*
 * Decodes ULogger records by filling in the device-specific hooks of CodecNewSeries: how
 * record-mode bits and interval bytes are read, how a device and its channels are built from a
 * configuration, and how alarm and binary samples are emitted. CreateNewConfig must run before the
 * other hooks and the Config properties, because they all read lastConfig. The binary channels
 * added by AddNewBinaryChannels form the slice of RecordData.Channels that DecodeBinarySamples
 * walks. The per-channel masks put channel Number n at bit n-1, and the binary, analog and
 * alarm-enable flags all share this layout.
 */
using System;
using System.Linq;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.Configuration.Builder.SgxSensor;
using Melvitia.Configuration.Builder.ULogger;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Types;
using ConfigChannelULogger = Melvitia.Configuration.Types.ULogger.ChannelULogger;
using ConfigurationULogger = Melvitia.Configuration.Types.ULogger.ConfigurationULogger;
using ChannelTypeEnum = Melvitia.Configuration.Types.ULogger.ChannelTypeEnum;

namespace Melvitia.RecordCodecs.ULogger
{
  /// <summary>
  /// Dekóduje záznam přístroje ULogger (stránky nové řady, konfigurace ze záhlaví nebo z paměti konfigurace)
  /// </summary>
  public class CodecULogger : CodecNewSeries
  {
    /// <summary>
    /// Null until CreateNewConfig runs; each call replaces it, so channels and samples added later
    /// follow the newest configuration.
    /// </summary>
    private ConfigurationULogger lastConfig;

    public byte[] FwVerArr { get; private set; }

    public CodecULogger(byte[] rawData, byte[] rawConfig, byte[] rawDevInfo = null, byte[] rawRecInfo = null, byte[] fwVerArr = null)
      : base(rawData, rawConfig, rawDevInfo, rawRecInfo, rawDevInfo != null)
    {
      FwVerArr = fwVerArr;
      // Assigned after the base constructor has finished, so the ULogger helpers are the ones used
      // from here on.
      rawDataHelper = new RawDataHelperULogger();
      dataCreator = new DataCreatorULogger();
    }

    protected override ushort GetAStateBinaryChannelBit(MSBaseChannel configChannel)
    {
      //binarni vstupy 1..4 lezi v bitech 0..3 stavoveho slova
      ConfigChannelULogger ch = configChannel as ConfigChannelULogger;
      // configChannel must be a ConfigChannelULogger, or the as-cast yields null and reading Type
      // throws. Types other than binar1..binar4 give mask 0, so DecodeBinarySamples always reads
      // their state as off.
      switch (ch.Type)
      {
        case ChannelTypeEnum.binar1: return 0x0001;
        case ChannelTypeEnum.binar2: return 0x0002;
        case ChannelTypeEnum.binar3: return 0x0004;
        case ChannelTypeEnum.binar4: return 0x0008;
        default: return 0;
      }
    }

    protected override int RecordIntervalToSeconds(byte recordInterval)
    {
      return new RecordInterval(recordInterval, null).ToSeconds();
    }

    protected override bool GetAnalogAverageFlagFromRecordMode(byte recordMode)
    {
      // Averaging needs bit 5 set and bits 0-2 clear; other bits are ignored. For example,
      // 0b100000 (32) and 0b110000 (48) give true, while 0b100001 (33) gives false.
      return (recordMode & 0b100111) == 0b100000;
    }

    protected override bool GetFixedRecordFlagFromRecordMode(byte recordMode)
    {
      // Fixed recording when bits 0-2 are all clear: 0b100000 gives true, 0b000010 gives false.
      return (recordMode & 0b000111) == 0;
    }

    protected override int ConfigRecordIntervalSeconds { get { return lastConfig.RecordInterval; } }

    protected override bool ConfigAnalogAverage { get { return lastConfig.RecordMode == RecordModeEnum.avgMinMax; } }

    /// <summary>
    /// Unlike the two properties above, this one does not read lastConfig and is always true.
    /// </summary>
    protected override bool ConfigFixedRecord { get { return true; } }

    protected override void CreateNewConfig()
    {
      lastConfig = new ConfigurationULogger();
      ConfigurationBuilderULoggerErrorEnum? error;
      new ConfigurationBuilderULogger().DecodeForRecord(rawConfig, lastConfig, out error);
    }

    protected override void AddNewDevice(byte configNumber)
    {
      // The device id is one past the last one; channels created afterwards take GetLastDeviceId()
      // as their device.
      lastAddedDevice = dataCreator.CreateDevice(GetLastDeviceId() + 1);
      lastAddedDevice.SerialNumber = lastConfig.SerialNumber.ToBCDInt();
      lastAddedDevice.Kind = lastConfig.Kind;
      lastAddedDevice.ModelName = lastConfig.Model;
      lastAddedDevice.Description = lastConfig.DeviceDescription;
      lastAddedDevice.ConfigNumber = configNumber;
      lastAddedDevice.Type = DevType.ULogger;
      RecordData.Devices.Add(lastAddedDevice);
    }

    protected override void AddNewAlarmChannel()
    {
      lastAddedAlarmChannel = dataCreator.CreateAlarmChannel(GetLastChannelId() + 1, GetLastDeviceId());
      RecordData.Channels.Add(lastAddedAlarmChannel);
    }

    protected override void AddNewBinaryChannels()
    {
      lastAddedBinaryChannelsFlags = 0;
      lastAddedBinaryChannelsCount = 0;
      // Taken before any channel is added, so the new binary channels occupy Channels[index] to
      // Channels[index + count - 1], the range DecodeBinarySamples iterates.
      lastAddedBinaryChannelsIndex = RecordData.Channels.Count;
      foreach (ConfigChannelULogger chul in lastConfig.Channels.Where(c => c.Recording && c.IsBinar))
      {
        BinaryChannel ch = (BinaryChannel)dataCreator.CreateBinaryChannel(GetLastChannelId() + 1, GetLastDeviceId());
        ch.PhysicalNumber = chul.Number;
        ch.ConfigChannel = chul;
        ch.Description = chul.Description;
        ch.SignalName = chul.Description;
        ch.StateLTitle = chul.BinarDescriptionOff;
        ch.StateHTitle = chul.BinarDescriptionOn;
        RecordData.Channels.Add(ch);
        // Subtraction binds tighter than the shift, so this is 1 << (Number - 1): channel 3 sets
        // 0x0004.
        lastAddedBinaryChannelsFlags |= (ushort)(1 << chul.Number - 1);
        lastAddedBinaryChannelsCount += 1;
      }
    }

    protected override void AddNewAnalogChannels(bool analogAverage)
    {
      // Keeps the previous configuration's analog flags before they are reset. With old 0b0011 and
      // new 0b0110, ~old & new is 0b0100, so only channel 3 is marked, and the OR keeps marks set
      // earlier.
      ushort ztestFlags = lastAddedAnalogChannelsFlags;
      lastAddedAnalogChannelsFlags = 0;
      lastAddedAnalogChannelsCount = 0;
      lastAddedAnalogChannelsIndex = RecordData.Channels.Count;
      foreach (ConfigChannelULogger chul in lastConfig.Channels.Where(c => c.Recording && !c.IsBinar))
      {
        AnalogChannel ch = (AnalogChannel)dataCreator.CreateAnalogChannel(GetLastChannelId() + 1, GetLastDeviceId());
        ch.PhysicalNumber = chul.Number;
        ch.ConfigChannel = chul;
        ch.Description = chul.Description;
        ch.QuantityName = string.Empty;
        ch.QuantityUnit = chul.PhysicalUnit;
        ch.QuantityDecs = chul.Decimals;
        ch.IsAverageValue = analogAverage;
        RecordData.Channels.Add(ch);
        lastAddedAnalogChannelsFlags |= (ushort)(1 << chul.Number - 1);
        lastAddedAnalogChannelsCount += 1;
      }
      //nove zapnute kanaly zacinaji prerusenim
      lastAnalogForcedInterruptFlags |= (ushort)(~ztestFlags & lastAddedAnalogChannelsFlags);
    }

    protected override void UpdateEnableAlarmsFlags()
    {
      // Rebuilt from scratch: a channel's bit is set when at least one of its alarms is enabled,
      // whether or not the channel records.
      lastEnableAlarmsFlags = 0;
      foreach (ConfigChannelULogger ch in lastConfig.Channels)
      {
        if (ch.Alarms.Any(a => a.Enabled))
          lastEnableAlarmsFlags |= (ushort)(1 << ch.Number - 1);
      }
    }

    protected override void DecodeAlarmSample(bool onChangeOnly, DateTime dateTime, AlarmActions alarmAction, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldAState, ushort newAState)
    {
      if (onChangeOnly)
      {
        // Only bits of channels with enabled alarms are compared. With enable flags 0b01, old 0b10
        // and new 0b00 both mask to 0, so that difference alone adds no sample.
        bool changed = (oldAlarms1 & lastEnableAlarmsFlags) != (newAlarms1 & lastEnableAlarmsFlags)
          || (oldAlarms2 & lastEnableAlarmsFlags) != (newAlarms2 & lastEnableAlarmsFlags)
          || !AStateHelper.ULogger.CompareAStateAlarmFlags(oldAState, newAState);
        if (!changed)
          return;
      }
      // A false result drops the sample; passing dateTime by ref lets the call change the time
      // that is stored.
      if (!FixDateTimeForNewSample(lastAddedAlarmChannel.PhysicalNumber, ref dateTime))
        return;
      AlarmSampleULogger s = (AlarmSampleULogger)dataCreator.CreateAlarmSample(lastAddedAlarmChannel.Id);
      s.Interrupt = false;
      s.DateTime = dateTime;
      AStateHelper.ULogger.FillAlarmSampleFromAState(newAState, s);
      // Stored unmasked, unlike binary samples, whose alarm states are cleared for channels
      // without enabled alarms.
      s.Alarm1States = newAlarms1;
      s.Alarm2States = newAlarms2;
      s.AlarmAction = alarmAction;
      RecordData.Samples.Add(s);
    }

    protected override void DecodeBinarySamples(bool onChangeOnly, bool interrupt, DateTime dateTime, ushort oldAlarms1, ushort newAlarms1, ushort oldAlarms2, ushort newAlarms2, ushort oldStatusWord, ushort newStatusWord)
    {
      for (int ix = lastAddedBinaryChannelsIndex; ix < lastAddedBinaryChannelsIndex + lastAddedBinaryChannelsCount; ix++)
      {
        BinaryChannel ch = (BinaryChannel)RecordData.Channels[ix];
        ushort bit = (ushort)(1 << ch.PhysicalNumber - 1);
        // p gates the alarm bits, so a channel without enabled alarms always gets both alarm
        // states false.
        bool p = (lastEnableAlarmsFlags & bit) != 0;
        bool newAlarm1 = p && (newAlarms1 & bit) != 0;
        bool newAlarm2 = p && (newAlarms2 & bit) != 0;
        ushort bb = GetAStateBinaryChannelBit((MSBaseChannel)ch.ConfigChannel);
        bool oldState = (oldStatusWord & bb) != 0;
        bool newState = (newStatusWord & bb) != 0;
        // With onChangeOnly, a channel gets a sample only when its state or one of its gated alarm
        // bits changed.
        if (onChangeOnly && oldState == newState && (p && (oldAlarms1 & bit) != 0) == newAlarm1 && (p && (oldAlarms2 & bit) != 0) == newAlarm2)
          continue;
        // Copied per channel so a time changed by FixDateTimeForNewSample for one channel does not
        // carry into the next.
        DateTime sampleTime = dateTime;
        if (!FixDateTimeForNewSample(ch.PhysicalNumber, ref sampleTime))
          continue;
        BinarySample sample = (BinarySample)dataCreator.CreateBinarySample(ch.Id);
        sample.Interrupt = interrupt;
        sample.DateTime = sampleTime;
        sample.Alarm1State = newAlarm1;
        sample.Alarm2State = newAlarm2;
        sample.State = newState;
        RecordData.Samples.Add(sample);
      }
    }
  }
}
