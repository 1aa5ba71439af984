/*
 * ULogger factory for DataCreatorNewSeries: alarm channels get physical number 9, and each
 * abstract factory returns a new object.
 */
using Melvitia.Configuration.Types;

namespace Melvitia.RecordCodecs.ULogger
{
  public class DataCreatorULogger : DataCreatorNewSeries
  {
    public DataCreatorULogger() : base()
    {
      fixAlarmChannelPhysicalNumber = 9;
    }

    protected override DeviceNewSeries CreateDevice()
    {
      return new DeviceULogger();
    }

    /// <summary>
    /// Channels and analog and binary samples use AnalogChannel, BinaryChannel, AnalogSample,
    /// AnalogAverageSample and BinarySample, not the ULogger classes; only the device and alarm
    /// objects are ULogger types.
    /// </summary>
    protected override ChannelNewSeries CreateAnalogChannel()
    {
      return new AnalogChannel();
    }

    protected override ChannelNewSeries CreateBinaryChannel()
    {
      return new BinaryChannel();
    }

    protected override ChannelNewSeries CreateAlarmChannel()
    {
      return new AlarmChannelULogger();
    }

    protected override SampleNewSeries CreateAnalogSample()
    {
      return new AnalogSample();
    }

    protected override SampleNewSeries CreateAnalogAverageSample()
    {
      return new AnalogAverageSample();
    }
    
      protected override SampleNewSeries CreateBinarySample()
    {
      return new BinarySample();
    }

    protected override SampleNewSeries CreateAlarmSample()
    {
      return new AlarmSampleULogger();
    }
  }
}
