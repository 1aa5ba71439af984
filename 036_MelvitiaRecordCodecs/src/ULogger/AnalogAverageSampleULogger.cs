/*
 * ULogger average sample: the inherited value plus minimum and maximum values.
 */
using Melvitia.Types;

namespace Melvitia.RecordCodecs.ULogger
{
  public class AnalogAverageSampleULogger : AnalogSampleULogger, IAnalogAverageSampleNewSeries
  {
    public FloatAndStateCommon ValueMin { get; set; }
    public FloatAndStateCommon ValueMax { get; set; }
  }
}
