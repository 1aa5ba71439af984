/*
 * Abstract base for the Beltevo protocols; it adds nothing to Protocol and passes the link and the
 * configuration, named timeouts here, straight to it.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibraryCommon;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocol : Protocol
    {
        public BeltevoProtocol(Communication communication, ProtocolConfigration timeouts)
            : base(communication, timeouts)
        {
           
        }
    }
}
