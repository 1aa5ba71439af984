using Melvitia.RecordCodecs.Common;
using Melvitia.Types;

namespace Melvitia.RecordCodecs.Multilogger
{
    /// <summary>
    /// Создает новые экземпляры данных для работы
    /// </summary>
    public class DataCreatorMultilogger : DataCreatorNewSeries
    {
        /// <summary>
        /// Создает новую запись по заданному классу записи
        /// </summary>
        /// <returns>Новая запись</returns>
        protected override DeviceNewSeries CreateDevice()
        {
            return new DeviceMultilogger();
        }

        /// <summary>
        /// Создает новый аналоговый канал
        /// </summary>
        /// <returns>Новый аналоговый канал</returns>
        protected override ChannelNewSeries CreateAnalogChannel()
        {
            return new AnalogChannel();
        }

        /// <summary>
        /// Создает новый бинарный канал
        /// </summary>
        /// <returns>Новый бинарный канал</returns>
        protected override ChannelNewSeries CreateBinaryChannel()
        {
            return new BinaryChannel();
        }

        /// <summary>
        /// Создает новый канал тревоги
        /// </summary>
        /// <returns>Новый канал тревоги</returns>
        protected override ChannelNewSeries CreateAlarmChannel()
        {
            return new AlarmChannelMultilogger();
        }

        /// <summary>
        /// Создает новую отсчет для аналогового канала
        /// </summary>
        /// <returns>Новый отсчет для аналогового канала</returns>
        protected override SampleNewSeries CreateAnalogSample()
        {
            return new AnalogSample();
        }

        /// <summary>
        /// Создает новую усредненный отсчет для аналогового канала
        /// </summary>
        /// <returns>Новый усредненный отсчет для аналогового канала</returns>
        protected override SampleNewSeries CreateAnalogAverageSample()
        {
            return new AnalogAverageSample();
        }

        /// <summary>
        /// Создает новый отсчет для бинарного канала
        /// </summary>
        /// <returns>Новый отсчет для бинарного канала</returns>
        protected override SampleNewSeries CreateBinarySample()
        {
            return new BinarySample();
        }

        /// <summary>
        /// Создает новый отсчет для канала тревоги
        /// </summary>
        /// <returns>Новый отсчет для канала тревоги</returns>
        protected override SampleNewSeries CreateAlarmSample()
        {
            return new AlarmSampleMultilogger();
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public DataCreatorMultilogger()
            : base()
        {
            fixAlarmChannelPhysicalNumber = 17;
        }
    }
}
