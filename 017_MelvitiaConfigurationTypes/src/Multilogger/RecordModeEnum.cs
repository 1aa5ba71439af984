namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// This enum shows logging mode for a variable.
    /// </summary>
    public enum RecordModeEnum : int
    {
        /// <summary>
        /// Each value is either plain samples or averages with minimum and maximum.
        /// </summary>
        sample = 0,
        avgMinMax = 1
    }
}
