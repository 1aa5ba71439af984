namespace Melvitia.Types
{
    /// <summary>
    /// Device kinds (the DevKind of a configuration) that the configuration editor tells apart. The repository
    /// names no code for the ULogger CO2 monitor, so it stands above the 16-bit kind range until its code is
    /// known, and no device matches it (see RSLoggers).
    /// </summary>
    public static class DeviceKindEnum
    {
        public const int GasmonCO2 = 0x10000;
    }
}
