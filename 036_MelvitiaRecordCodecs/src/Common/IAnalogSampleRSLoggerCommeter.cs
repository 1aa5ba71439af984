using Melvitia.Types;

namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс отсчета аналогового канала прибора-регистратора RSLogger
    /// </summary>
    public interface IAnalogSampleRSLoggerCommeter: ISample
    {
        /// <summary>
        /// Значение
        /// </summary>
        FloatAndStateCommon Value { get; set; }
    }
}
