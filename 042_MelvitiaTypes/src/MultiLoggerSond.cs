namespace Melvitia.Types.Multilogger
{
    /// <summary>
    /// Probe types of a Multilogger input that are no measuring probe (the probe type byte of the input).
    /// </summary>
    public enum MultiLoggerSond : byte
    {
        Binary = 50,
        Counter = 51,
    }
}
