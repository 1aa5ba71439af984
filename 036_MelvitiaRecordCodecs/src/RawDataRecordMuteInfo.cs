namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о записи "Тревога снята" 
    /// </summary>
    public struct RawDataRecordMuteInfo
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
        /// Область индекса пользователя
        /// </summary>
        public RawDataArea UserArea;

        /// <summary>
        /// Область старого состояния ввода/вывода
        /// </summary>
        public RawDataArea AStateOldArea;

        /// <summary>
        /// Часть метки (запись, прерванная устройством)
        /// </summary>
        public RawDataMarkPartInfo MarkPartOnMuteFromDevice;

        /// <summary>
        /// Часть метки (запись, прерванная программой)
        /// </summary>
        public RawDataMarkPartInfo MarkPartOnMuteFromComputer;
    }
}
