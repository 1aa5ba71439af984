using Melvitia.Types;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Интерфейс для записи об усредненном отсчете аналогового канала
    /// </summary>
    public interface IAnalogAverageSampleNewSeries
    {
        /// <summary>
        /// Минимальное значение
        /// </summary>
        FloatAndStateCommon ValueMin { get; set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        FloatAndStateCommon ValueMax { get; set; }
    }
}
