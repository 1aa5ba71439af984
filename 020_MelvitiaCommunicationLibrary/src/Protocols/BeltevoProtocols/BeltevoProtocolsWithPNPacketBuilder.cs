/*
 * Places the packet number in header byte 1 for the numbered Beltevo protocols: BuildPacket writes
 * PacketNumber there and ParsePacket reads it back. Both methods accept only
 * BeltevoProtocolWithPNPacket and throw ArgumentException for anything else.
 */
using System;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocolsWithPNPacketBuilder : BeltevoProtocolsPacketBuilder
    {
        protected override void SetSecondByte(BeltevoProtocolPacket packet, byte value)
        {
            if (!(packet is BeltevoProtocolWithPNPacket))
            {
                throw new ArgumentException();
            }
            ((BeltevoProtocolWithPNPacket)packet).PacketNumber = value;
        }
        protected override byte GetSecondByte(BeltevoProtocolPacket packet)
        {
            if (!(packet is BeltevoProtocolWithPNPacket))
            {
                throw new ArgumentException();
            }
            return ((BeltevoProtocolWithPNPacket)packet).PacketNumber;
        }
    }
}
