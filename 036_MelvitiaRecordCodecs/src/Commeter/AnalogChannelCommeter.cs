using Melvitia.Types;
using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Аналоговый канал прибора-регистратора RSLogger
    /// </summary>
    public class AnalogChannelCommeter: ChannelCommeter, IAnalogChannelRSLoggerCommeter
    {

        /// <summary>
        /// Производный ли канал
        /// </summary>
        public bool Computed { get; set; }

        /// <summary>
        /// Единицы измерения канала
        /// </summary>
        public string QuantityUnit { get; set; }

        /// <summary>
        /// Количество знаков после запятой
        /// </summary>
        public byte QuantityDecs { get; set; }

       
        /// <summary>
        /// Тип канала
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Analog; } }

        /// <summary>
        /// Конструктор
        /// </summary>
        public AnalogChannelCommeter() : base() { }
    }
}
