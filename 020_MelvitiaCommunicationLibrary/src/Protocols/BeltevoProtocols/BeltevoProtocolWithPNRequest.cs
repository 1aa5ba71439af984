/*
 * Request whose packet is a BeltevoProtocolWithPNPacket built from the given sender, command code,
 * sub-address and data; its PacketNumber stays 0 until InternalSend assigns one.
 */
using Melvitia.CommunicationLibrary.Protocols;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public class BeltevoProtocolWithPNRequest : BeltevoProtocolRequest
    {
        public BeltevoProtocolWithPNRequest(byte sender, byte commandCode,
            byte[] subAddress, byte[] data
            )
        {
            this.packet = new BeltevoProtocolWithPNPacket(sender, commandCode, subAddress, data);
        }

        public override string ToDebugString()
        {
            return base.ToDebugString();
        }
    }
}
