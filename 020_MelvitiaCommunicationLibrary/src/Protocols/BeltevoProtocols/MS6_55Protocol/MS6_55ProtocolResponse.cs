/*
 * MS6-55 response whose packet starts as an empty MS6_55Packet, so the builder's second-byte hooks
 * find the packet type they require.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MS6_55Protocol
{
	public class MS6_55ProtocolResponse : BeltevoProtocolResponse
	{
		public MS6_55ProtocolResponse()
		{
			packet = new MS6_55Packet();
		}
	}
}
