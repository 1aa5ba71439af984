/*
 * Multilogger variant of the numbered Beltevo protocol. It builds packets with
 * MultiloggerPacketBuilder, which allows up to 64 request data bytes, accepts only replies whose
 * sender is 4, and reports device error replies as DevType.Multilogger.
 */
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public class MultiloggerProtocol : BeltevoProtocolWithPN
    {
        public MultiloggerProtocol(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
                
        {
            this.packetBuilder = new MultiloggerPacketBuilder();
        }

        public override DevType DevTypeForDevErrorResponse
        {
            get
            {
                return DevType.Multilogger;
            }
        }
        protected override int GetSender()
        {
            return 4;
        }
    }
}
