namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Pressure units, in the order of the Multilogger's unit codes 0-7.
    /// </summary>
    public enum PressureUnitEnum
    {
        hPa,
        kPa,
        mbar,
        mmHg,
        inHg,
        inH2O,
        PSI,
        ozIn2,
    }
}
