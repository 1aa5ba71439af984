namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о записи с бинарным отсчетом
    /// </summary>
    public struct RawDataRecordBinaryInfo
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
        /// Область состояния входного сигнала
        /// </summary>
        public RawDataArea Alarm1StatesArea;

        /// <summary>
        /// Область состояния входного сигнала
        /// </summary>
        public RawDataArea Alarm2StatesArea;

        /// <summary>
        /// Часть метки (запись по смене состояния)
        /// </summary>
        public RawDataMarkPartInfo MarkPartOnChange;

        /// <summary>
        /// Часть метки (запись, прерванная устройством)
        /// </summary>
        public RawDataMarkPartInfo MarkPartOnStopFromDevice;

        /// <summary>
        /// Часть метки (запись, прерванная программой)
        /// </summary>
        public RawDataMarkPartInfo MarkPartOnStopFromComputer;

        /// <summary>
        /// Часть метки (запись, прерванная прошивкой)
        /// </summary>
        public RawDataMarkPartInfo MarkPartOnStopFromFirmware;
    }
}
