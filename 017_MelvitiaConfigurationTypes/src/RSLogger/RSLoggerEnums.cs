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
        // The input types of the configuration editor's generations (010's RSLogger channel pages); no device code
        // in the repository gives their values, so the decoded configurations hold none of them.
        ANALOG,
        ANALOG_OLD,
        RND,
        VOLTAGE,
        BINAR,
        COUNTER,
        COUNTER2,
        PT100,
        PT100_1K,
        Control,
        Voltage,
        TempPt,
        TempNi,
        Humidity,
        Counter16,
        Counter32,
        TempDiff,
        CounterDiff8,
        CounterDiff16,
        Dewpoint,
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
