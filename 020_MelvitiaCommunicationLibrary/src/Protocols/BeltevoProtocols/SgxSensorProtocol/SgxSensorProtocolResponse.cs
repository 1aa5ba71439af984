/*
 * SGX sensor response that allows a repeat after a device error reply only for error codes 138 and
 * 130.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.SgxSensorProtocol
{
    public class SgxSensorProtocolResponse : BeltevoProtocolWithPNResponse
    {
        public SgxSensorProtocolResponse()
        {
            this.ErrorResponseRepeatForResponseCodes = new byte[] 
            { 
                138,
                130 
            };
        }
    }
}
