namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс отсчета бинарного канала прибора-регистратора RSLogger
    /// </summary>
    public interface IBinarySampleRSLoggerCommeter: ISample
    {
        /// <summary>
        /// Состояние
        /// </summary>
        bool State { get; set; }
    }
}
