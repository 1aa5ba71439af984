namespace Melvitia.MSXUtils
{
    public static class ULoggerConsts
    {
        /// <summary>
        /// Length in bytes of the ULogger device info block.
        /// </summary>
        public const int DEVICE_INFO_BLOCK_LEN = 512;
    }
}
