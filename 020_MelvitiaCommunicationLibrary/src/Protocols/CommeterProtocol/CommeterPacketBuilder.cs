/*
 * Builds Commeter request packets from a command code and its few fields. A table of request
 * lengths keyed by command code fixes the packet size. The layout is command code, then length
 * byte, then command-specific bytes, then a checksum computed with the RSLogger builder's routine.
 * ParsePacket always throws, so this builder only serves sending.
 */
using System;
using Melvitia.CommunicationLibrary.Configurations;

namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    public class CommeterPacketBuilder : PacketBuilder
    {
        public override PacketBuilderResultEnum ParsePacket(Packet packet)
        {
            throw new InvalidOperationException("Function ParsePacket is not indtended for use with Commeters.");
        }

        public override PacketBuilderResultEnum BuildPacket(Packet packet)
        {
            if ((packet == null) || !(packet is CommeterRequestPacket))
            {
                throw new ArgumentException("Illegal value of parameter packet");
            }

            CommeterRequestPacket p = (CommeterRequestPacket)packet;

            // Codes missing from REQ_CMD_LENS are rejected with a plain Exception showing the code
            // in hex; code 10 gives "Unknown command code: 0a".
            if (!Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.REQ_CMD_LENS.ContainsKey(p.CommandCode))
            {
                throw new Exception(String.Format("Unknown command code: {0:x2}", p.CommandCode));
            }

            // The table length covers the whole packet, checksum included; unused middle bytes
            // stay zero.
            p.RawPacket = new byte[Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.REQ_CMD_LENS[p.CommandCode]];
            p.RawPacket[0] = p.CommandCode;
            // Byte 1 holds the total minus the command and length bytes; a table length of 6 gives
            // 4.
            p.RawPacket[1] = (byte)(Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.REQ_CMD_LENS[p.CommandCode] - 2);

            // Codes 5 and 6 carry an address, high byte first, in bytes 2 and 3. Code 6 adds a
            // data byte at 4, and code 2 puts a register byte at 2. Their table lengths must leave
            // room for these indices and the checksum.
            if ((p.CommandCode == 5) || (p.CommandCode == 6))
            {
                p.RawPacket[2] = p.AddrH;
                p.RawPacket[3] = p.AddrL;
            }

            if (p.CommandCode == 6)
            {
                p.RawPacket[4] = p.Data;
            }

            if (p.CommandCode == 2)
            {
                p.RawPacket[2] = p.Register;
            }

            // Checksum over every byte before the last, stored in the last position; for length 6
            // it covers bytes 0 to 4 and goes to index 5.
            p.RawPacket[Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.REQ_CMD_LENS[p.CommandCode] - 1] = ComputeCheckSum(p.RawPacket, 0, Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.REQ_CMD_LENS[p.CommandCode] - 1);

            return PacketBuilderResultEnum.Ok;
        }

        /// <summary>
        /// Delegates to RSLoggerPacketBuilder.ComputeCheckSum, so Commeter and RSLogger packets
        /// share one checksum.
        /// </summary>
        public static new byte ComputeCheckSum(byte[] buffer, int offset, int count)
        {
            return Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol.RSLoggerPacketBuilder.ComputeCheckSum(buffer, offset, count);
        }
    }
}
