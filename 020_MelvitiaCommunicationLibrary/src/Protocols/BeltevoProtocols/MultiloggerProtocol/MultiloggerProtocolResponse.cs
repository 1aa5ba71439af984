/*
 * Multilogger response that keeps the base BeltevoProtocolWithPNResponse behaviour and only
 * changes which response codes are listed in ErrorResponseRepeatForResponseCodes.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol
{
	public class MultiloggerProtocolResponse : BeltevoProtocolWithPNResponse
	{
		public MultiloggerProtocolResponse() : base()
		{
			// Replaces the base value with exactly these two codes.
			ErrorResponseRepeatForResponseCodes = new byte[] { 0x8a, 0x82 };
		}

		/// <summary>
		/// The received packet as a Multilogger packet
		/// </summary>
		public MultiloggerPacket MultiloggerPacket
		{
			get { return new MultiloggerPacket(Packet.Sender, Packet.CommandCode, Packet.SubAddress, Packet.Data) { PacketNumber = PacketWithPN.PacketNumber }; }
		}
	}
}
