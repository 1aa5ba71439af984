namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// ULogger device kinds (the DevKind of a configuration) that the online display treats apart.
    /// </summary>
    public enum SubtypeENUM
    {
        // No file gives this kind's number: it takes the next value after the ULogger kinds
        // known here (0x80, 2318, 2319); replace it by the device's real kind when known.
        hd35at_t1d = 2320,
    }
}
