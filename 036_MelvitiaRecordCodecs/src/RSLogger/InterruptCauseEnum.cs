namespace Melvitia.RecordCodecs.RSLogger
{
    /// <summary>
    /// Причина прерывания
    /// </summary>
    public enum InterruptCauseEnum
    {
        /// <summary>
        /// Входные сигналы
        /// </summary>
        binary,
        /// <summary>
        /// Изменение конфигурации
        /// </summary>
        configuration,
        /// <summary>
        /// Воздействие магнита
        /// </summary>
        magnet,
        /// <summary>
        /// Внешний сигнал
        /// </summary>
        externalSignal,
        /// <summary>
        /// Команда пользователя
        /// </summary>
        communication,
        /// <summary>
        /// Низкий заряд батарей
        /// </summary>
        lowBattery,
        /// <summary>
        /// Выключение прибора
        /// </summary>
        deviceTurnOff,
        /// <summary>
        /// Переполнение счетчика числа изменений
        /// </summary>
        counterOverflow,
        /// <summary>
        /// Окончание тревожного состояния
        /// </summary>
        alarmEnd,
        /// <summary>
        /// Заполнение памяти
        /// </summary>
        fullMemory
    }
}
