using System;

namespace EvdaVan.ConvertUtils
{
    public static class DateTimeUtils
    {
        private static readonly DateTime DEVICE_EPOCH = new DateTime(2000, 1, 1);

        /// <summary>
        /// Device time in 4 bytes: seconds since 2000-01-01 00:00:00 (device local time), little
        /// endian.
        /// </summary>
        public static DateTime BytesToDateTime(byte[] data, int index)
        {
            return DEVICE_EPOCH.AddSeconds(BitConverter.ToUInt32(data, index));
        }

        public static byte[] DateTimeToBytes(DateTime dt)
        {
            return BitConverter.GetBytes((uint)(dt - DEVICE_EPOCH).TotalSeconds);
        }
    }
}
