using Melvitia.RecordCodecs.Common;
using Melvitia.Types;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace Melvitia.RecordCodecs.Multilogger
{
    #region SampleMultilogger

    /// <summary>
    /// Базовый класс для отсчетов измерителя многоканального
    /// </summary>
    public abstract class SampleMultilogger : SampleNewSeries
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        protected SampleMultilogger()
            : base()
        {
        }
    }

    #endregion SampleMultilogger

    #region SampleWithAlarmsMultilogger

    /// <summary>
    /// Базовый класс для отсчетов измерителя многоканального с тревогами
    /// </summary>
    public abstract class SampleWithAlarmsMultilogger : SampleMultilogger, ISampleWithAlarmsNewSeries, IInterruptAndTwoAlarmsSample
    {
        /// <summary>
        /// 1 тревога состояния
        /// </summary>
        public override bool Alarm1State { get; set; }

        /// <summary>
        /// 2 тревога состояния
        /// </summary>
        public override bool Alarm2State { get; set; }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        protected SampleWithAlarmsMultilogger()
            : base()
        {
        }
    }

    #endregion SampleWithAlarmsMultilogger

    #region AnalogSampleMultilogger

    /// <summary>
    /// Класс для отсчетов аналоговых каналов измерителя многоканального
    /// </summary>
    public class AnalogSampleMultilogger : SampleWithAlarmsMultilogger, IAnalogSampleNewSeries
    {
        /// <summary>
        /// Значение
        /// </summary>
        public FloatAndStateCommon Value { get; set; }

        /// <summary>
        /// Тип данных отсчета
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Analog; } }
    }

    #endregion AnalogSampleMultilogger

    #region AnalogAverageSampleMultilogger

    /// <summary>
    /// Класс для усредненных отсчетов аналоговых каналов измерителя многоканального
    /// </summary>
    public class AnalogAverageSampleMultilogger : AnalogSampleMultilogger, IAnalogAverageSampleNewSeries
    {
        /// <summary>
        /// Минимальное значение
        /// </summary>
        public FloatAndStateCommon ValueMin { get; set; }

        /// <summary>
        /// Максимальное значение
        /// </summary>
        public FloatAndStateCommon ValueMax { get; set; }
    }

    #endregion AnalogAverageSampleMultilogger

    #region BinarySampleMultilogger

    /// <summary>
    /// Класс для отсчетов бинарных каналов измерителя многоканального
    /// </summary>
    public class BinarySampleMultilogger : SampleWithAlarmsMultilogger, IBinarySampleNewSeries
    {
        /// <summary>
        /// Состояние
        /// </summary>
        public bool State { get; set; }

        /// <summary>
        /// Тип данных отсчета
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Binary; } }
    }

    #endregion BinarySampleMultilogger

    #region AlarmSampleMultilogger

    /// <summary>
    /// Класс отсчетов прерывания измерителя многоканального
    /// </summary>
    public class AlarmSampleMultilogger : SampleMultilogger, IAlarmSampleMultilogger, IAlarmSampleNewSeries<AlarmActions>
    {
        /// <summary>
        /// Возможный внешний сигнал потери питания
        /// </summary>
        public bool ExternalPowerLost { get; set; }

        /// <summary>
        /// Ошибка измерения
        /// </summary>
        public bool MeasurementError { get; set; }

        /// <summary>
        /// Ошибка конфигурации
        /// </summary>
        public bool ConfigurationError { get; set; }

        /// <summary>
        /// Ошибка самотестирования
        /// </summary>
        public bool SelfTestError { get; set; }

        /// <summary>
        /// Достижение лимита памяти
        /// </summary>
        public bool MemoryLimitReached { get; set; }

        /// <summary>
        /// Выход сигнализации
        /// </summary>
        public bool AlarmOutputActive { get; set; }

        /// <summary>
        /// Сигнализация звуком
        /// </summary>
        public bool AudioAlarmActive { get; set; }

        /// <summary>
        /// Сигнал Разрешение
        /// </summary>
        public bool EnableSignalActive { get; set; }

        /// <summary>
        /// Ошибка часов реального времени
        /// </summary>
        public bool RtcError { get; set; }

        /// <summary>
        /// Тревожные состояния первого альярма
        /// </summary>
        public ushort Alarm1States { get; set; }

        /// <summary>
        /// Тревожные состояния второго альярма
        /// </summary>
        public ushort Alarm2States { get; set; }

        /// <summary>
        /// Тип данных отсчета
        /// </summary>
        public override DataTypeEnum DataType { get { return DataTypeEnum.Alarm; } }

        /// <summary>
        /// Действия оператора
        /// </summary>
        public AlarmActions AlarmAction { get; set; }

        /// <summary>
        /// Совпадение информации о системных состояниях
        /// </summary>
        /// <param name="sample">Проверяемая выборка</param>
        /// <returns>Совпадает ли информация о системных состояниях</returns>
        public bool EqualsSystemStates(IAlarmSampleNewSeries<AlarmActions> sample)
        {
            if (sample is AlarmSampleMultilogger)
            {
                AlarmSampleMultilogger alarmSample = (sample as AlarmSampleMultilogger);

                return (ExternalPowerLost == alarmSample.ExternalPowerLost &&
                        MeasurementError  == alarmSample.MeasurementError &&
                        ConfigurationError == alarmSample.ConfigurationError &&
                        SelfTestError == alarmSample.SelfTestError &&
                        MemoryLimitReached == alarmSample.MemoryLimitReached &&
                        AlarmOutputActive == alarmSample.AlarmOutputActive &&
                        AudioAlarmActive == alarmSample.AudioAlarmActive &&
                        EnableSignalActive == alarmSample.EnableSignalActive &&
                        RtcError == alarmSample.RtcError);
            }
            else
            {
                return false;
            }    
        }
    }

    #endregion AlarmSampleMultilogger
    
}
