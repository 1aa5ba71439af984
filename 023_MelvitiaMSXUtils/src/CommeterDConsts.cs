namespace Melvitia.MSXUtils
{
    /// <summary>
    /// The device info sizes and positions are all zero, so a Commeter device info block has no
    /// fixed fields laid out here.
    /// </summary>
    public static class CommeterDConsts
    {
        public const int SIZE_CONFIGURATION_BLOCK = 256;
        public const int SIZE_CONFIGURATION_BLOCK_EXTENDED = 512;

        public const int SIZE_DEVICE_INFO_BLOCK = 0x00;
        public const int SIZE_DEVICE_INFO_BLOCK_DEVICE_TIME = 0;
        public const int SIZE_DEVICE_INFO_BLOCK_SYSTEM_TIME = 0;

        public const int POSITION_DEVICE_INFO_BLOCK_DEVICE_TIME = 0;
        public const int POSITION_DEVICE_INFO_BLOCK_SYSTEM_TIME = 0;
    }
}
