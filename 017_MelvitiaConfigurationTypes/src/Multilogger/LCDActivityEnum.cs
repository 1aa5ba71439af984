namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Bit values. "on" is 0x7, which holds the keyboard and external power bits plus 0x4.
    /// </summary>
    public enum LCDActivityEnum : int
    {
        off = 0x0000,
        keyboard = 0x0001,
        externalPower = 0x0002,
        on = 0x0007,
        Time_in_10_s
    }
}
