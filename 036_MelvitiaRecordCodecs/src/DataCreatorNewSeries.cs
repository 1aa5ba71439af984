/*
 * Template factory for device, channel and sample objects: each public Create method calls a
 * protected abstract factory that a device family implements, then fills in the ids. Alarm
 * channels also get the fixed physical number and a localized description.
 */
namespace Melvitia.RecordCodecs
{
  public abstract class DataCreatorNewSeries
  {
    /// <summary>
    /// Copied into each alarm channel's PhysicalNumber; it stays 0 unless a subclass assigns it, as
    /// DataCreatorULogger does with 9.
    /// </summary>
    protected int fixAlarmChannelPhysicalNumber;

    protected abstract DeviceNewSeries CreateDevice();
    protected abstract ChannelNewSeries CreateAnalogChannel();
    protected abstract ChannelNewSeries CreateBinaryChannel();
    protected abstract ChannelNewSeries CreateAlarmChannel();
    protected abstract SampleNewSeries CreateAnalogSample();
    protected abstract SampleNewSeries CreateAnalogAverageSample();
    protected abstract SampleNewSeries CreateBinarySample();
    protected abstract SampleNewSeries CreateAlarmSample();

    /// <summary>
    /// The public overloads differ from the abstract ones by their id parameters, so each call
    /// builds the object first and then sets the ids.
    /// </summary>
    public DeviceNewSeries CreateDevice(int id)
    {
      DeviceNewSeries device = CreateDevice();
      device.Id = id;
      return device;
    }

    public ChannelNewSeries CreateAnalogChannel(int id, int deviceId)
    {
      ChannelNewSeries channel = CreateAnalogChannel();
      channel.Id = id;
      channel.DeviceId = deviceId;
      return channel;
    }

    public ChannelNewSeries CreateBinaryChannel(int id, int deviceId)
    {
      ChannelNewSeries channel = CreateBinaryChannel();
      channel.Id = id;
      channel.DeviceId = deviceId;
      return channel;
    }

    public ChannelNewSeries CreateAlarmChannel(int id, int deviceId)
    {
      ChannelNewSeries channel = CreateAlarmChannel();
      channel.Id = id;
      channel.DeviceId = deviceId;
      channel.PhysicalNumber = this.fixAlarmChannelPhysicalNumber;
      channel.Description = Resources.StrLocal.FixRecordCodecsAlarmChannel;
      return channel;
    }

    public SampleNewSeries CreateAnalogSample(int channelId)
    {
      SampleNewSeries sample = CreateAnalogSample();
      sample.ChannelId = channelId;
      return sample;
    }

  /// <summary>
  /// Used by CodecNewSeries for 12-byte average values; it differs from CreateAnalogSample only in
  /// the factory it calls.
  /// </summary>
  public SampleNewSeries CreateAnalogAverageSample(int channelId)
  {
    SampleNewSeries sample = CreateAnalogAverageSample();
    sample.ChannelId = channelId;
    return sample;
  }


    public SampleNewSeries CreateBinarySample(int channelId)
    {
      SampleNewSeries sample = CreateBinarySample();
      sample.ChannelId = channelId;
      return sample;
    }

    public SampleNewSeries CreateAlarmSample(int channelId)
    {
      SampleNewSeries sample = CreateAlarmSample();
      sample.ChannelId = channelId;
      return sample;
    }
  }
}
