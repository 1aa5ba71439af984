namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Brightness levels in steps of 8, from 0 up to 24.
    /// </summary>
    public enum LCDIntensityEnum : int
    {
        minimum = 0,
        low = 8,
        high = 16,
        maximum = 24,
        full = maximum
    }
}
