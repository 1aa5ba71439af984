/*
 * ULogger alarm channel whose only member reports DataType as Alarm.
 */
namespace Melvitia.RecordCodecs.ULogger
{
  public class AlarmChannelULogger : ChannelULogger
  {
    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Alarm; }
    }
  }
}
