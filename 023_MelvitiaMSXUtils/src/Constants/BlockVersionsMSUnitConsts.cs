namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// MSUnit block layout versions; MSXEntriesMSUnit does not use them.
    /// </summary>
    public static class BlockVersionsMSUnitConsts
    {
        internal const ushort CONFIGURATION = 1;
        internal const ushort RECORD_DATA = 1;
        internal const ushort DEVICE_INFO = 1;
    }
}
