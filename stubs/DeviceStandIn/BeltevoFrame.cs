/*
 * Stand-in device (stubs/, not shipped): the Beltevo frame as the device side sees it, worked out from
 * part 020's BeltevoProtocolsPacketBuilder - raw packet
 * [sender, PN, cmd, subAddr(4), dataLen(2, big-endian), data, CRC16(2, big-endian)], the CRC (021's Crc16)
 * over all bytes before it; on the wire ':' followed by the raw packet in 020's COBS encoding.
 */
using System;
using System.Collections.Generic;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon;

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

        /// <summary>':' and the encoded raw packet.</summary>
        public byte[] Encode()
        {
            return COBSCodec.EncodeAndPrependFrameDetect(ToRawPacket());
        }

        /// <summary>Raw packet with its CRC.</summary>
        public byte[] ToRawPacket()
        {
            byte[] raw = new byte[9 + Data.Length + 2];
            raw[0] = Sender;
            raw[1] = PacketNumber;
            raw[2] = CommandCode;
            Array.Copy(SubAddress, 0, raw, 3, 4);
            raw[7] = (byte)(Data.Length >> 8);
            raw[8] = (byte)Data.Length;
            Array.Copy(Data, 0, raw, 9, Data.Length);
            ushort crc = Crc16.CalcCRC16(raw, 0, raw.Length - 2);
            raw[raw.Length - 2] = (byte)(crc >> 8);
            raw[raw.Length - 1] = (byte)crc;
            return raw;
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
            byte[] raw;
            COBSCodec.Decode(buffer.ToArray(), 1, (uint)encodedLen, out raw);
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
            if (Crc16.CalcCRC16(raw, 0, rawLen - 2) != ((raw[rawLen - 2] << 8) | raw[rawLen - 1]))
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
