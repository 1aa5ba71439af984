namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс отсчета прибора-регистратора RSLogger
    /// </summary>
    public interface ISample
    {
        /// <summary>
        /// Идентификатор данных
        /// </summary>
        int ChannelId { get; set; }

        /// <summary>
        /// Состояние прерывания
        /// </summary>
        bool Interrupt { get; set; }

        /// <summary>
        /// Дата/Время
        /// </summary>
        System.DateTime DateTime { get; set; }

        /// <summary>
        /// Тип
        /// </summary>
        DataTypeEnum DataType { get; }
    }
}
