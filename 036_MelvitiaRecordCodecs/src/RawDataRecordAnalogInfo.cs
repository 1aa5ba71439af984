namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о записи с аналоговым отсчетом
    /// </summary>    
    public struct RawDataRecordAnalogInfo
    {
        /// <summary>
        /// Область
        /// </summary>
        public RawDataArea Area;

        /// <summary>
        /// Область состояния ввода/вывода
        /// </summary>
        public RawDataArea AStateArea;

        /// <summary>
        /// Область даты и времени
        /// </summary>
        public RawDataArea DateAndTimeArea;

        /// <summary>
        /// Часть метки
        /// </summary>
        public RawDataMarkPartInfo MarkPart;
    }
}
