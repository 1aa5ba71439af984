using Melvitia.Configuration.Types;
using EvdaVan.QuantityUtils;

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

    protected override ChannelNewSeries CreateAnalogChannel()
    {
      return new AnalogChannelULogger();
    }

    protected override ChannelNewSeries CreateBinaryChannel()
    {
      return new BinaryChannelULogger();
    }

    protected override ChannelNewSeries CreateAlarmChannel()
    {
      return new AlarmChannelULogger();
    }

    protected override SampleNewSeries CreateAnalogSample()
    {
      return new AnalogSampleULogger();
    }

    protected override SampleNewSeries CreateAnalogAverageSample()
    {
      return new AnalogAverageSampleULogger();
    }
    
      protected override SampleNewSeries CreateBinarySample()
    {
      return new BinarySampleULogger();
    }

    protected override SampleNewSeries CreateAlarmSample()
    {
      return new AlarmSampleULogger();
    }
  }
}
