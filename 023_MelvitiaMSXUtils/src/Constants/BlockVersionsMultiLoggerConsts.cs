namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// Multilogger block layout versions, one per block type.
    /// </summary>
    public static class BlockVersionsMultiLoggerConsts
    {
        internal const ushort CONFIGURATION = 1;
        internal const ushort RECORD_DATA = 1;
        internal const ushort DEVICE_INFO = 1;
    }
}
