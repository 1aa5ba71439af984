/*
 * Turns a logger request into its five-byte wire form: the command code, three argument bytes and
 * a one-byte additive checksum. Parsing is not supported, and ParsePacket always throws.
 */
using System;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.RSLoggerProtocol;


namespace Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol
{
    public class RSLoggerPacketBuilder : PacketBuilder
    {
        public override PacketBuilderResultEnum ParsePacket(Packet packet)
        {
            throw new InvalidOperationException("Function ParsePacket is not indtended for use with RSLoggers.");
        }

        public override PacketBuilderResultEnum BuildPacket(Packet packet)
        {
            if (packet == null || !(packet is RSLoggerRequestPacket))
            {
                throw new ArgumentException("Illegal value of parameter packet");
            }

            RSLoggerRequestPacket rsLoggerPacket = (RSLoggerRequestPacket)packet;

            // An existing RawPacket is reused only when it is exactly five bytes long; otherwise a
            // new one is allocated.
            if (rsLoggerPacket.RawPacket == null || rsLoggerPacket.RawPacket.Length != 5)
            {
                rsLoggerPacket.RawPacket = new byte[5];
            }

            rsLoggerPacket.RawPacket[0] = rsLoggerPacket.CommandCode;
            rsLoggerPacket.RawPacket[1] = rsLoggerPacket.Byte1;
            rsLoggerPacket.RawPacket[2] = rsLoggerPacket.Byte2;
            rsLoggerPacket.RawPacket[3] = rsLoggerPacket.Byte3;
            rsLoggerPacket.RawPacket[4] = ComputeCheckSum(rsLoggerPacket.RawPacket, 0, 4);

            return PacketBuilderResultEnum.Ok;

        }

        /// <summary>
        /// Adds the bytes in the range and keeps the low eight bits, so 0x80 + 0x90 = 0x110 gives
        /// 0x10; an empty range gives 0. The reply checksum in the protocol reuses it for the data
        /// part.
        /// </summary>
        public static byte ComputeCheckSum(byte[] buffer, int offset, int count)
        {
            int checkSum = 0;
            for (int i = offset; i < offset + count; i++)
            {
                checkSum += buffer[i] & 0xFF;
            }

            return (byte)checkSum;
        }
    }
   
}
