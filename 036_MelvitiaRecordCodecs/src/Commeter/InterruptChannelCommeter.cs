using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Тревожный канал прибора-регистратора RSLogger
    /// </summary>
    public class InterruptChannelCommeter : ChannelCommeter
    {
        /// <summary>
        /// Тип канала
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Alarm; } }

        /// <summary>
        /// Конструктор
        /// </summary>
        public InterruptChannelCommeter() : base() { }
    }
}
