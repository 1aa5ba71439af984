/*
 * Multilogger alarm channel whose only member reports DataType as Alarm.
 */
namespace Melvitia.RecordCodecs.Multilogger
{
  public class AlarmChannelMultilogger : ChannelMultilogger
  {
    public override DataTypeEnum DataType
    {
      get { return DataTypeEnum.Alarm; }
    }
  }
}
