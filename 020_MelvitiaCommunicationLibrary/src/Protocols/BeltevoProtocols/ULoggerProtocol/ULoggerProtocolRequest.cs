/*
 * Request for the ULogger protocol; it passes its arguments unchanged to
 * BeltevoProtocolWithPNRequest.
 */
namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.ULoggerProtocol
{
    public class ULoggerProtocolRequest : BeltevoProtocolWithPNRequest
    {
        public ULoggerProtocolRequest(byte sender, byte commandCode,
            byte[] subAddress, byte[] data)
            : base(sender,commandCode,subAddress,data)
        {
        }
    }
}
