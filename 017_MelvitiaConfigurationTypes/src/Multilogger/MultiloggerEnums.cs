namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// The direction in which an alarm limit is crossed.
    /// </summary>
    public enum AlarmDirectionEnum : int
    {
        /// <summary>
        /// The alarm triggers when the value falls below the limit.
        /// </summary>
        down = 0,

        /// <summary>
        /// The alarm triggers when the value rises above the limit.
        /// </summary>
        up = 1,

        direction2,
    }

    /// <summary>
    /// The unit in which temperatures are shown.
    /// </summary>
    public enum TemperatureUnitEnum : int
    {
        /// <summary>
        /// Degrees Celsius.
        /// </summary>
        celsius = 0,

        /// <summary>
        /// Degrees Fahrenheit.
        /// </summary>
        fahrenheit = 1,
    }
}
