namespace Melvitia.Types
{
    /// <summary>
    /// Commeter device kinds (the Kind of a Commeter configuration) that have the temperature-probe page. The
    /// repository names no Commeter kind code, so they stand above the 16-bit kind range until their codes are
    /// known, and no device matches them (see RSLoggers).
    /// </summary>
    public enum Commeters
    {
        FPiQLx = 0x20000,
        iX,
        ix220,
    }
}
