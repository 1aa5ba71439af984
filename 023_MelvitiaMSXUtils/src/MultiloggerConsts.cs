namespace Melvitia.MSXUtils
{
    public static class MultiloggerConsts
    {
        /// <summary>
        /// Length in bytes of the Multilogger device info block.
        /// </summary>
        public const int DEVICE_INFO_BLOCK_LEN = 512;
    }
}
