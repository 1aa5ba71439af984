/*
 * Packet builder for the ULogger protocol; it limits request data to 48 bytes.
 */
namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.ULoggerProtocol
{
    public class ULoggerPacketBuilder : BeltevoProtocolsWithPNPacketBuilder
    {
        protected override int MaxRequestDataLength
        {
            get
            {
                return 48;
            }
        }
    }
}
