/*
 * RS-series binary channel with a Computed flag, quantity unit and titles for the low and high
 * states, as IBinaryChannelRSLoggerCommeter requires; DataType is Binary.
 */
using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.RSLogger
{
  public class BinaryChannelRSLogger : ChannelRSLogger, IBinaryChannelRSLoggerCommeter
  {
    #region IBinaryChannelRSLoggerCommeter Members

    public bool Computed { get; set; }

    public string QuantityUnit { get; set; }

    public string StateLTitle { get; set; }

    public string StateHTitle { get; set; }

    #endregion

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Binary; }
    }
  }
}
