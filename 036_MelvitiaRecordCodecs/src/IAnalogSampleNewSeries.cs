using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Интерфейс для записи об отсчете аналогового канала
    /// </summary>
    public interface IAnalogSampleNewSeries
    {
        /// <summary>
        /// Значение
        /// </summary>
        FloatAndStateCommon Value { get; set; }
    }
}
