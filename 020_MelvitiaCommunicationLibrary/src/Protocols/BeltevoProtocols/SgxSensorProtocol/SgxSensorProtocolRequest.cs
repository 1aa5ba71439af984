/*
 * Request for the SGX sensor protocol; it only passes its arguments on to
 * BeltevoProtocolWithPNRequest.
 */
namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.SgxSensorProtocol
{
    public class SgxSensorProtocolRequest : BeltevoProtocolWithPNRequest
    {
        public SgxSensorProtocolRequest(byte sender, byte commandCode,
            byte[] subAddress, byte[] data)
            : base(sender,commandCode,subAddress,data)
        {
        }
    }
}
