namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Интерфейс для записи о аналоговом канале
    /// </summary>
    public interface IAnalogChannelNewSeries
    {
        /// <summary>
        /// Имя физической величины канала
        /// </summary>
        string QuantityName { get; set; }

        /// <summary>
        /// Единицы измерения канала
        /// </summary>
        string QuantityUnit { get; set; }

        /// <summary>
        /// Количество знаков после запятой
        /// </summary>
        byte QuantityDecs { get; set; }

        /// <summary>
        /// Усредненное ли значение
        /// </summary>
        bool IsAverageValue { get; set; }
    }
}
