using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Отсчет прибора-регистратора RSLogger
    /// </summary>
    public abstract class SampleCommeter : Sample
    {
        /// <summary>
        /// Ошибка часов реального времени
        /// </summary>
        public bool ErrorRTC { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        protected SampleCommeter() : base() { }
    }
}
