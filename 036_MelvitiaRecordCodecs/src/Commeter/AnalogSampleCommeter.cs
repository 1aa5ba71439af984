using Melvitia.Types;
using Melvitia.RecordCodecs.Common;

namespace Melvitia.RecordCodecs.Commeter
{
    /// <summary>
    /// Отсчет аналогового канала RSLogger
    /// </summary>
    public class AnalogSampleCommeter: SampleCommeter, IAnalogSampleRSLoggerCommeter
    {
        /// <summary>
        /// Состояние нижней тревоги
        /// </summary>
        public bool AlarmLoState { get; set; }

        /// <summary>
        /// Состояние верхней тревоги
        /// </summary>
        public bool AlarmHiState { get; set; }


        /// <summary>
        /// Значение
        /// </summary>
        public FloatAndStateCommon Value { get; set; }

        /// <summary>
        /// Тип
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Analog; } }


        /// <summary>
        /// Конструктор
        /// </summary>
        public AnalogSampleCommeter(): base() { }
    }
}
