/*
 * Request for the WebSensor2 protocol; it hands sender, command code, sub-address and data to
 * BeltevoProtocolWithPNRequest.
 */
namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.WebSensor2Protocol
{
    public class WebSensor2ProtocolRequest : BeltevoProtocolWithPNRequest
    {
        public WebSensor2ProtocolRequest(byte sender, byte commandCode,
            byte[] subAddress, byte[] data)
            : base(sender,commandCode,subAddress,data)
        {
        }
    }
}
