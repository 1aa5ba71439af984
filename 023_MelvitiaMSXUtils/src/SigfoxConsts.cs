namespace Melvitia.MSXUtils
{
    public static class SigfoxConsts
    {
        public const int SIZE_CONFIGURATION_BLOCK = 512;
        /// <summary>
        /// Length in bytes of the device info block; the configuration block is twice as long.
        /// </summary>
        public const int DEVICE_INFO_BLOCK_LEN = 256;
    }
}
