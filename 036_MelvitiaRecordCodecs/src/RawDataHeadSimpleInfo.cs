namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о заголовке упрощенном
    /// </summary>
    public struct RawDataHeadSimpleInfo
    {
        /// <summary>
        /// Область
        /// </summary>
        public RawDataArea Area;

        /// <summary>
        /// Область номера страницы
        /// </summary>
        public RawDataArea PageNumberArea;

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
        /// Область состояния ввода/вывода
        /// </summary>
        public RawDataArea AStateArea;

        /// <summary>
        /// Область номера конфигурации
        /// </summary>
        public RawDataArea ConfigNumberArea;

        /// <summary>
        /// Область интервала
        /// </summary>
        public RawDataArea IntervalArea;

        /// <summary>
        /// Область последовательности каналов
        /// </summary>
        public RawDataArea ChannelsOrderArea;

        /// <summary>
        /// Область режима записи
        /// </summary>
        public RawDataArea RecordModeArea;

        /// <summary>
        /// Область часового пояса
        /// </summary>
        public RawDataArea TimeZoneArea;

        /// <summary>
        /// Область описания страницы
        /// </summary>
        public RawDataArea PageDescriptionArea;

        /// <summary>
        /// Часть метки
        /// </summary>
        public RawDataMarkPartInfo MarkPart;
    }
}
