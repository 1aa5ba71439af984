namespace Melvitia.MSXUtils
{
    public static class RSLoggerConsts
    {
        public const int SIZE_CONFIGURATION_BLOCK = 512;
        /// <summary>
        /// 0x20 is 32 bytes, although the named fields use only the first 19.
        /// </summary>
        public const int SIZE_DEVICE_INFO_BLOCK = 0x20;
        public const int SIZE_DEVICE_INFO_BLOCK_DEVICE_TIME = 8;
        public const int SIZE_DEVICE_INFO_BLOCK_SYSTEM_TIME = 8;
        public const int SIZE_DEVICE_INFO_BLOCK_AUTOSTART_MINUTE = 1;
        public const int SIZE_DEVICE_INFO_BLOCK_AUTOSTART_HOUR = 1;
        public const int SIZE_DEVICE_INFO_BLOCK_AUTOSTART_DAY = 1;

        public const int POSITION_DEVICE_INFO_BLOCK_DEVICE_TIME = 0;
        /// <summary>
        /// Each position is the previous position plus its size: device time 0, system time 8,
        /// autostart minute 16, hour 17, day 18.
        /// </summary>
        public const int POSITION_DEVICE_INFO_BLOCK_SYSTEM_TIME = SIZE_DEVICE_INFO_BLOCK_DEVICE_TIME;
        public const int POSITION_DEVICE_INFO_BLOCK_AUTOSTART_MINUTE = SIZE_DEVICE_INFO_BLOCK_DEVICE_TIME + SIZE_DEVICE_INFO_BLOCK_SYSTEM_TIME;
        public const int POSITION_DEVICE_INFO_BLOCK_AUTOSTART_HOUR = POSITION_DEVICE_INFO_BLOCK_AUTOSTART_MINUTE + SIZE_DEVICE_INFO_BLOCK_AUTOSTART_MINUTE;
        public const int POSITION_DEVICE_INFO_BLOCK_AUTOSTART_DAY = POSITION_DEVICE_INFO_BLOCK_AUTOSTART_HOUR + SIZE_DEVICE_INFO_BLOCK_AUTOSTART_HOUR;
    }
}
