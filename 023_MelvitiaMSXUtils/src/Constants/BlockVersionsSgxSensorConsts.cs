namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// SgxSensor block layout versions, one per block type.
    /// </summary>
    public static class BlockVersionsSgxSensorConsts
    {
        internal const ushort CONFIGURATION = 1;
        internal const ushort RECORD_DATA = 1;
        internal const ushort DEVICE_INFO = 1;
    }
}
