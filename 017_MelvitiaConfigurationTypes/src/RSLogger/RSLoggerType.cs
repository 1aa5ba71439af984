namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// RS-logger kinds whose analog inputs measure current (the Kind of an RS-logger configuration). The repository
    /// names none of their kind codes, so the members stand above the 16-bit kind range until the codes are known,
    /// and no device matches them.
    /// </summary>
    public enum RSLoggerType
    {
        XRC084 = 0x10000,
        XRC084AR,
        XRCG84,
        XRCG84AR,
    }
}
