namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о заголовке расширенном
    /// </summary>
    public struct RawDataHeadExtendInfo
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
        /// Область описания страницы
        /// </summary>
        public RawDataArea PageDescriptionArea;

        /// <summary>
        /// Глобальная конфигурация
        /// </summary>
        public RawDataArea GlobalConfigArea;

        /// <summary>
        /// Область конфигураций каналов
        /// </summary>
        public RawDataArea ChannelConfigArea;

        /// <summary>
        /// Часть метки
        /// </summary>
        public RawDataMarkPartInfo MarkPart;
    }
}
