namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// What an RSLogger channel's input is set to.
    /// </summary>
    public enum InputTypeEnum
    {
        off,
        voltageOrCurrent,
        pt1000,
        ni1000,
        humidity,
        binar,
        counter16bit,
        counter32bit,
        dewPointCalculated,
        temperatureDifferenceCalculated,
        counter16DifferenceCalculated,
        counter32DifferenceCalculated,
    }

    public enum RecordTypeRSLoggerEnum
    {
        common,
        onAlarmOnly,
    }

    /// <summary>
    /// Device kinds of configuration files (Configuration.Kind).
    /// </summary>
    public static class CMTFileKind
    {
        /// <summary>
        /// RS-logger file kind F6 (hex), whose two binary channels record together.
        /// </summary>
        public const int rsLgF6 = 0xF6;
    }
}
