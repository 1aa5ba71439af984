using System;
using EvdaVan.ConvertUtils;
using Melvitia.CommService.Common.OperationThreads;
using Melvitia.Types;

namespace Melvitia.DataLinkBusiness
{
  /// <summary>
  /// Current measured data of a Multilogger (213 bytes, as the online display reads them): battery,
  /// NConf, device state, memory, time zone, device time, alarm words, then 16 channels of actual,
  /// minimum and maximum value, the internal value, Aux0, Aux1 and SetupAct.
  /// </summary>
  public class MultiloggerCurrentMeassuredDataDecoded : DeviceCurrentMeasuredDataDecoded
  {
    public const int DATA_LENGTH = 213;
    private const int CHANNELS_POS = 14;
    private const int CHANNEL_LENGTH = 12;
    private const int CHANNELS_COUNT = 16;

    public byte ConfNumber { get; private set; }
    public ushort DeviceState { get; private set; }
    public DateTime DeviceTime { get; private set; }
    public ushort Alarm1 { get; private set; }
    public ushort Alarm2 { get; private set; }

    public MultiloggerCurrentMeassuredDataDecoded(byte[] data, DateTime valuePCTime)
    {
      if (data == null)
        throw new ArgumentNullException("data");
      if (data.Length != DATA_LENGTH)
        throw new ArgumentOutOfRangeException("data", string.Format("Invalid data length. Expected {0}, got {1}.", DATA_LENGTH, data.Length));

      ConfNumber = data[1];
      DeviceState = BitConverter.ToUInt16(data, 2);
      DeviceTime = DateTimeUtils.BytesToDateTime(data, 6);
      Alarm1 = BitConverter.ToUInt16(data, 10);
      Alarm2 = BitConverter.ToUInt16(data, 12);

      // channels are numbered from 1 (the record's alarm channel is 17)
      for (int i = 0; i < CHANNELS_COUNT; i++)
      {
        int pos = CHANNELS_POS + i * CHANNEL_LENGTH;
        Channels.Add(new MultiloggerChannelCurrentMeassuredDataDecoded(i + 1, DeviceTime,
          new FloatAndState(data, pos), new FloatAndState(data, pos + 4), new FloatAndState(data, pos + 8))
        {
          ValuePCTime = valuePCTime,
          Alarm1 = (Alarm1 & (1 << i)) != 0,
          Alarm2 = (Alarm2 & (1 << i)) != 0,
          IsAlarm = ((Alarm1 | Alarm2) & (1 << i)) != 0
        });
      }
    }
  }

  public class MultiloggerChannelCurrentMeassuredDataDecoded : ChannelCurrentMeasuredDataDecoded
  {
    public MultiloggerChannelCurrentMeassuredDataDecoded(int number, DateTime valueDateTime, FloatAndState actual, FloatAndState min, FloatAndState max)
      : base(number, valueDateTime, actual, min, max)
    {
    }

    public bool Alarm1 { get; set; }
    public bool Alarm2 { get; set; }

    public override bool IsAlarm { get; set; }
  }
}
