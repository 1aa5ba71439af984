namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс аналогового канала прибора-регистратора RSLogger
    /// </summary>
    public interface IAnalogChannelRSLoggerCommeter: IChannel
    {
        /// <summary>
        /// Производный ли канал
        /// </summary>
        bool Computed { get; set; }

        /// <summary>
        /// Единицы измерения канала
        /// </summary>
        string QuantityUnit { get; set; }

        /// <summary>
        /// Количество знаков после запятой
        /// </summary>
        byte QuantityDecs { get; set; }
    }
}
