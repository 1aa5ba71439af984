/*
 * Packet builder for the LoRa sensor protocol. It takes all framing from
 * BeltevoProtocolsWithPNPacketBuilder and only sets the request data limit to 64 bytes.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.LoraSensorProtocol
{
	/// <summary>
	/// Tato třída obsahuje logiku k sestavení paketů podle definice BeltevoProtocols protokolu
	/// </summary>
	public class LoraSensorPacketBuilder : BeltevoProtocolsWithPNPacketBuilder
	{
		protected override int MaxRequestDataLength => 64;
    }
}
