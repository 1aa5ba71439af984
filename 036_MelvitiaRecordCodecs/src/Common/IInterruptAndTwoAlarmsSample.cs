namespace Melvitia.RecordCodecs.Common
{
    /// <summary>
    /// Интерфейс описывает отсчет PressMan с 3 дискретными каналами (метка прерывания и 2 тревоги)
    /// </summary>
    public interface IInterruptAndTwoAlarmsSample
    {
        /// <summary>
        /// Состояние прерывания
        /// </summary>
        bool Interrupt { get; set; }

        /// <summary>
        /// 1 тревога состояния
        /// </summary>
        bool Alarm1State { get; set; }

        /// <summary>
        /// 2 тревога состояния
        /// </summary>
        bool Alarm2State { get; set; }
    }
}
