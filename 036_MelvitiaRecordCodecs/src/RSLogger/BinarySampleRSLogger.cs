/*
 * RS-series binary sample carrying a single State flag for IBinarySampleRSLoggerCommeter; DataType
 * is Binary.
 */
using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.RSLogger
{
  public class BinarySampleRSLogger : SampleRSLogger, IBinarySampleRSLoggerCommeter
  {
    #region IBinarySampleRSLoggerCommeter Members
    public bool State { get; set; }
    #endregion

    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Binary; }
    }
  }
}
