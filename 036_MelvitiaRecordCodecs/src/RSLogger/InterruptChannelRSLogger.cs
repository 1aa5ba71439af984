/*
 * RS-series channel for interruptions, reported with DataType Alarm.
 */
namespace Melvitia.RecordCodecs.RSLogger
{
  public class InterruptChannelRSLogger : ChannelRSLogger
  {
    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Alarm; }
    }
  }
}
