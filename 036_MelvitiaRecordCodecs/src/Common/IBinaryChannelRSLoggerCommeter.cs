namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс бинарного канала прибора-регистратора RSLogger
    /// </summary>
    public interface IBinaryChannelRSLoggerCommeter: IChannel
    {
        /// <summary>
        /// Тип "Интервалы между импульсами"
        /// </summary>
        bool Computed { get; set; }

        /// <summary>
        /// Единица измерения для интервала
        /// </summary>
        string QuantityUnit { get; set; }

        /// <summary>
        /// Описание состояния "0"
        /// </summary>
        string StateLTitle { get; set; }

        /// <summary>
        /// Описание состояния "1"
        /// </summary>
        string StateHTitle { get; set; }
    }
}
