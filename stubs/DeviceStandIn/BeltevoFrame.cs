/*
 * Stand-in device (stubs/, not shipped): the Beltevo frame as the device side sees it, worked out from
 * part 020's BeltevoProtocolsPacketBuilder and 021's Crc16 - raw packet
 * [sender, PN, cmd, subAddr(4), dataLen(2, big-endian), data, CRC16(2, big-endian)], CRC16 polynomial
 * 0x1021, init 0, MSB first, over all bytes before the CRC; on the wire ':' followed by the COBS
 * encoding of the raw packet with every encoded byte XORed with ':' so that no ':' is left in it.
 */
using System;
using System.Collections.Generic;

namespace DeviceStandIn
{
    public class BeltevoFrame
    {
        public const byte FRAME_DETECT = 0x3A; // ':'

        public byte Sender;
        public byte PacketNumber;
        public byte CommandCode;
        public byte[] SubAddress = new byte[4];
        public byte[] Data = new byte[0];

        public static ushort Crc16(byte[] data, int from, int length)
        {
            ushort crc = 0;
            for (int i = from; i < from + length; i++)
            {
                crc ^= (ushort)(data[i] << 8);
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }

        /// <summary>Raw packet with its CRC, then ':' and the encoded bytes.</summary>
        public byte[] Encode()
        {
            byte[] raw = new byte[9 + Data.Length + 2];
            raw[0] = Sender;
            raw[1] = PacketNumber;
            raw[2] = CommandCode;
            Array.Copy(SubAddress, 0, raw, 3, 4);
            raw[7] = (byte)(Data.Length >> 8);
            raw[8] = (byte)Data.Length;
            Array.Copy(Data, 0, raw, 9, Data.Length);
            ushort crc = Crc16(raw, 0, raw.Length - 2);
            raw[raw.Length - 2] = (byte)(crc >> 8);
            raw[raw.Length - 1] = (byte)crc;

            var wire = new List<byte> { FRAME_DETECT };
            int codeIdx = wire.Count;
            wire.Add(0);
            byte code = 1;
            foreach (byte b in raw)
            {
                if (b == 0)
                {
                    wire[codeIdx] = code;
                    codeIdx = wire.Count;
                    wire.Add(0);
                    code = 1;
                    continue;
                }
                wire.Add(b);
                if (++code == 0xFF)
                {
                    wire[codeIdx] = code;
                    codeIdx = wire.Count;
                    wire.Add(0);
                    code = 1;
                }
            }
            wire[codeIdx] = code;
            for (int i = 1; i < wire.Count; i++)
            {
                wire[i] ^= FRAME_DETECT;
            }
            return wire.ToArray();
        }

        /// <summary>
        /// Decodes the bytes after a ':' (up to the next ':' or the end); the decoded output may be a
        /// part of a packet while bytes are still on the way.
        /// </summary>
        public static byte[] DecodeCobs(byte[] src, int offset, int count)
        {
            var dst = new List<byte>();
            int i = offset, end = offset + count;
            while (i < end)
            {
                int code = src[i++] ^ FRAME_DETECT;
                if (code == 0)
                {
                    throw new FormatException("Zero code in a COBS block");
                }
                for (int j = 1; j < code && i < end; j++)
                {
                    dst.Add((byte)(src[i++] ^ FRAME_DETECT));
                }
                if (code < 0xFF && i < end)
                {
                    dst.Add(0);
                }
            }
            return dst.ToArray();
        }

        /// <summary>
        /// Takes the first whole frame out of buffer (bytes before its ':' are skipped as junk).
        /// Returns null while the frame is incomplete; throws FormatException on a bad CRC.
        /// </summary>
        public static BeltevoFrame TryTake(List<byte> buffer)
        {
            int start = buffer.IndexOf(FRAME_DETECT);
            if (start < 0)
            {
                buffer.Clear();
                return null;
            }
            buffer.RemoveRange(0, start);
            int next = buffer.IndexOf(FRAME_DETECT, 1);
            int encodedLen = (next < 0 ? buffer.Count : next) - 1;
            byte[] raw = DecodeCobs(buffer.ToArray(), 1, encodedLen);
            if (raw.Length < 9 || raw.Length < 9 + ((raw[7] << 8) | raw[8]) + 2)
            {
                if (next >= 0)
                {
                    // a new frame started before this one was whole: drop the broken one
                    buffer.RemoveRange(0, next);
                    return TryTake(buffer);
                }
                return null;
            }
            int rawLen = 9 + ((raw[7] << 8) | raw[8]) + 2;
            buffer.RemoveRange(0, next < 0 ? buffer.Count : next);
            if (Crc16(raw, 0, rawLen - 2) != ((raw[rawLen - 2] << 8) | raw[rawLen - 1]))
            {
                throw new FormatException("Bad CRC");
            }
            var frame = new BeltevoFrame { Sender = raw[0], PacketNumber = raw[1], CommandCode = raw[2] };
            Array.Copy(raw, 3, frame.SubAddress, 0, 4);
            frame.Data = new byte[rawLen - 11];
            Array.Copy(raw, 9, frame.Data, 0, frame.Data.Length);
            return frame;
        }
    }
}
