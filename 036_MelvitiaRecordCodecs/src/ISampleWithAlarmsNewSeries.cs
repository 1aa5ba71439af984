namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Интерфейс для записи об отсчете с тревогами
    /// </summary>
    public interface ISampleWithAlarmsNewSeries
    {
        /// <summary>
        /// 1 тревога состояния
        /// </summary>
        bool Alarm1State { get; set; }

        /// <summary>
        /// 2 тревога состояния
        /// </summary>
        bool Alarm2State { get; set; }
    }
}
