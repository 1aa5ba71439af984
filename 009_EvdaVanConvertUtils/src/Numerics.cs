using System;

namespace EvdaVan.ConvertUtils
{
    public static class Numerics
    {
        /// <summary>
        /// Converts 0..99 into one BCD byte, e.g. 42 gives 0x42.
        /// </summary>
        public static byte IntToBcd(int value)
        {
            if (value < 0 || value > 99) throw new ArgumentOutOfRangeException(nameof(value));
            return (byte)(((value / 10) << 4) | (value % 10));
        }

        /// <summary>
        /// Writes value as count BCD bytes from index, most significant digits first, so
        /// 12345678 in 4 bytes gives 12 34 56 78.
        /// </summary>
        public static void IntToBcd(int value, byte[] data, int index, int count)
        {
            if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
            for (int i = index + count - 1; i >= index; i--)
            {
                data[i] = IntToBcd(value % 100);
                value /= 100;
            }
            if (value != 0) throw new ArgumentOutOfRangeException(nameof(value));
        }

        /// <summary>
        /// Converts one BCD byte, e.g. 0x42 gives 42; a nibble above 9 gives -1.
        /// </summary>
        public static int BcdToInt(byte value)
        {
            int hi = value >> 4, lo = value & 0x0F;
            if (hi > 9 || lo > 9) return -1;
            return hi * 10 + lo;
        }

        /// <summary>
        /// Reads a serial number of 4 BCD bytes, most significant first: 12 34 56 78 gives
        /// 12345678. Bytes that are no BCD (an erased FF FF FF FF) give -1.
        /// </summary>
        public static int BcdSnToInt(byte[] data, int index)
        {
            int sn = 0;
            for (int i = index; i < index + 4; i++)
            {
                int pair = BcdToInt(data[i]);
                if (pair < 0) return -1;
                sn = sn * 100 + pair;
            }
            return sn;
        }

        public static bool GetBit(long value, int bit)
        {
            return ((value >> bit) & 1) != 0;
        }

        /// <summary>
        /// Reads a device float (IEEE 754 single, little endian). A value whose exponent bits are
        /// all set is no number: flags then holds its low 16 bits (the device's state code) and
        /// value that code; for a number flags is 0.
        /// </summary>
        public static bool BytesToFloat(byte[] data, int index, out float value, out uint flags)
        {
            uint raw = BitConverter.ToUInt32(data, index);
            if ((raw & 0x7F800000) == 0x7F800000)
            {
                flags = raw & 0xFFFF;
                value = flags;
                return false;
            }
            flags = 0;
            value = BitConverter.ToSingle(data, index);
            return true;
        }

        /// <summary>
        /// Format string for a value with the given decimals: 0 gives "0", 2 gives "0.00".
        /// </summary>
        public static string GetDecimalsAsString(byte decimals)
        {
            return decimals == 0 ? "0" : "0." + new string('0', decimals);
        }
    }
}
