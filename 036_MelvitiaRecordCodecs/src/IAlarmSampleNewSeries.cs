using System;

namespace Melvitia.RecordCodecs
{
    /// <summary>
    /// Действия с сигнализацией
    /// </summary>
    public enum AlarmActions:int
    {
        /// <summary>
        /// Нет
        /// </summary>
        None=0,

        /// <summary>
        /// Включение
        /// </summary>
        RecOn=1,

        /// <summary>
        /// Снятие с устройства
        /// </summary>
        MuteFromDevice=2,

        /// <summary>
        /// Снятие компьютером
        /// </summary>
        MuteFromComputer=3,

        /// <summary>
        /// Выключение с устройства
        /// </summary>
        RecOffFromDevice = 4,

        /// <summary>
        /// Выключение с компьютера
        /// </summary>
        RecOffFromComputer = 5,

        /// <summary>
        /// Выключение с ПО
        /// </summary>
        RecOffFromFirmware = 6,
    }

    /// <summary>
    /// Интерфейс для записи об отсчете типа "прерывание"
    /// </summary>
    /// <typeparam name="AlarmActionEnum">Тип перечисления состояний сигнализации</typeparam>
    public interface IAlarmSampleNewSeries<AlarmActionEnum> where AlarmActionEnum : struct, IConvertible
    {
        /// <summary>
        /// Действия оператора
        /// </summary>
        AlarmActionEnum AlarmAction { get; set; }

        /// <summary>
        /// Тревожные состояния первого альярма
        /// </summary>
        UInt16 Alarm1States { get; set; }

        /// <summary>
        /// Тревожные состояния второго альярма
        /// </summary>
        UInt16 Alarm2States { get; set; }

        /// <summary>
        /// Совпадение информации о системных состояниях
        /// </summary>
        /// <param name="sample">Проверяемая выборка</param>
        /// <returns>Совпадает ли информация о системных состояниях</returns>
        bool EqualsSystemStates(IAlarmSampleNewSeries<AlarmActionEnum> sample);
    }
}
