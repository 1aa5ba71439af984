namespace Melvitia.MSXUtils.Constants
{
    /// <summary>
    /// ULogger layout versions; configuration and device info are at version 2, the other blocks at
    /// 1.
    /// </summary>
    public static class BlockVersionsULoggerConsts
    {
        public const ushort CONFIGURATION = 2;
        public const ushort RECORD_DATA = 1;
        public const ushort DEVICE_INFO = 2;
        public const ushort RAM_PRINT = 1;
        public const ushort DEV_SERVICE = 1;
        public const ushort JSON_BUFFER = 1;
        public const ushort OPERATING_AREA = 1;
    }
}
