/*
 * LoRa sensor request that adds nothing to BeltevoProtocolWithPNRequest; all four values go
 * straight to the base constructor.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.LoraSensorProtocol
{
	public class LoraSensorProtocolRequest : BeltevoProtocolWithPNRequest
	{

		public LoraSensorProtocolRequest(byte sender, byte commandCode, byte[] subAddress, byte[] data) : base(sender, commandCode, subAddress, data)			
		{

		}
	}
}
