namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс канала прибора-регистратора RSLogger
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// Идентификатор записи
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Идентификатор прибора в базе
        /// </summary>
        int DeviceId { get; set; }

        /// <summary>
        /// Номер канала
        /// </summary>
        int PhysicalNumber { get; set; }

        /// <summary>
        /// Описание канала
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Тип канала
        /// </summary>
        DataTypeEnum DataType { get; }  
    }
}
