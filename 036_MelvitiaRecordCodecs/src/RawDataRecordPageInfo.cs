namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Информация о записи с разметкой страниц
    /// </summary>
    public struct RawDataRecordPageInfo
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
        /// Полная метка
        /// </summary>
        public RawDataMarkFullInfo MarkFull;

        /// <summary>
        /// Часть метки
        /// </summary>
        public RawDataMarkPartInfo MarkPart;
    }
}
