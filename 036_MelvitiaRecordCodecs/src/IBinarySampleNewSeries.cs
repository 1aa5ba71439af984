namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Интерфейс для записи об отсчете бинарного канала
    /// </summary>
    public interface IBinarySampleNewSeries
    {
        /// <summary>
        /// Состояние
        /// </summary>
        bool State { get; set; }
    }
}
