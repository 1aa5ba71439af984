/*
 * ULogger variant of the numbered Beltevo protocol. Packets are built by ULoggerPacketBuilder with
 * its 48-byte request data limit, replies must come from sender 6, and device error replies are
 * reported as DevType.ULogger.
 */
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.ULoggerProtocol
{
    public class ULoggerProtocol : BeltevoProtocolWithPN
    {
        public ULoggerProtocol(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
        {
            this.packetBuilder = new ULoggerPacketBuilder();
        }

        protected override int GetSender()
        {
            return 6;
        }

        public override DevType DevTypeForDevErrorResponse
        {
            get
            {
                return DevType.ULogger;
            }
        }
    }
}
