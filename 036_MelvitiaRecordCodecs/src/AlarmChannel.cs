/*
 * A Channel subtype whose DataType always reports DataTypeEnum.Alarm.
 */
namespace Melvitia.RecordCodecs {
    public class AlarmChannel : Channel {
        public override DataTypeEnum DataType { get { return DataTypeEnum.Alarm; } }
    }
}
