/*
 * Computes an MSB-first CRC-16 with polynomial 0x1021 over a slice of a byte array, starting from
 * zero or from a given value, so an earlier result can carry the checksum into the next chunk.
 */
using System;

namespace Melvitia.CommunicationLibraryCommon
{
    public static class Crc16
    {
        public static UInt16 CalcCRC16(byte[] data, int from, int length)
        {
            return CalcCRC16WithInit(0, data, from, length);
        }

        public static UInt16 CalcCRC16WithInit(UInt16 initCrc, byte[] data, int from, int length)
        {
            UInt16 crc = initCrc;

            // The first test stops from + length from overflowing before the bounds check.
            if ((data == null) || (from > Int32.MaxValue - length) || ((from + length) > data.Length))
            {
                throw new ArgumentException("Some parameter is invalid.");
            }

            int to = from + length;

            while (from < to)
            {
                crc ^= (UInt16)(data[from++] << 8);
                for (UInt16 k = 1; k <= 8; k++)
                {
                    UInt16 result = (UInt16)(crc << 1);
                    // When the top bit is set before the shift, that bit is shifted out and the
                    // shifted value is XORed with the polynomial.
                    crc = (crc & 0x8000) == 0 ? result : (UInt16)(result ^ 0x1021);
                }
            }

            return (UInt16)(crc & 0xffff);
        }
    }
}
