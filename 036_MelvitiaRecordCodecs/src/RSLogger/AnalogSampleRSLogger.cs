/*
 * RS-series analog sample holding a FloatAndStateCommon value plus low and high alarm flags for
 * IAnalogSampleRSLoggerCommeter; DataType is Analog.
 */
using Melvitia.RecordCodecs.Common;
using Melvitia.Types;

namespace Melvitia.RecordCodecs.RSLogger
{
  public class AnalogSampleRSLogger : SampleRSLogger, IAnalogSampleRSLoggerCommeter
  {
    #region IAnalogSampleRSLoggerCommeter Members
    public FloatAndStateCommon Value { get; set; }
    public bool AlarmLoState { get; set; }
    public bool AlarmHiState { get; set; }


    #endregion

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Analog; }
    }
  }
}
