/*
 * Builds an MS6-55 request by putting an MS6_55Packet, which also carries the RS485 address, into
 * the base request's packet field.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MS6_55Protocol
{
	public class MS6_55ProtocolRequest : BeltevoProtocolRequest
	{
		public MS6_55ProtocolRequest(byte sender, byte RS485Address, byte commandCode, byte[] subAddress, byte[] data)
		{
			packet = new MS6_55Packet(sender, RS485Address, commandCode, subAddress, data);
		}
	}
}
