/*
 * Contract for turning packets into raw bytes and parsing them back, returning a result code.
 */
namespace Melvitia.CommunicationLibrary.Protocols
{
    public abstract class PacketBuilder
    {
        public abstract PacketBuilderResultEnum ParsePacket(Packet packet);

        public abstract PacketBuilderResultEnum BuildPacket(Packet packet);
    }
}
