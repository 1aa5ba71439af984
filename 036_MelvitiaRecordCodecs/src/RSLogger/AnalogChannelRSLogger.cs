/*
 * RS-series analog channel holding the Computed flag, quantity unit and decimal count that
 * IAnalogChannelRSLoggerCommeter requires; DataType is Analog.
 */
using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.RSLogger
{
  public class AnalogChannelRSLogger : ChannelRSLogger, IAnalogChannelRSLoggerCommeter
  {
    #region IAnalogChannelRSLoggerCommeter Members

    public bool Computed { get; set; }

    public string QuantityUnit { get; set; }

    public byte QuantityDecs { get; set; }

    #endregion

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Analog; }
    }
  }
}
