/*
 * ULogger response with the base defaults, except that repeats after a device error reply are
 * limited to error codes 138 and 130.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.ULoggerProtocol
{
    public class ULoggerProtocolResponse : BeltevoProtocolWithPNResponse
    {
        public ULoggerProtocolResponse()
            : base()
        {
            this.ErrorResponseRepeatForResponseCodes = new byte[] 
            { 
                138,
                130 
            };
        }
    }
}
