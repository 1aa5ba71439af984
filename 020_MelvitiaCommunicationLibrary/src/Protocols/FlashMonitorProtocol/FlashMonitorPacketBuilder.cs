/*
 * Builder for FlashMonitor requests, which go out as raw bytes. BuildPacket assigns SendData as
 * RawPacket with no framing or checksum. ParsePacket always throws because FlashMonitorProtocol
 * reads replies byte by byte.
 */
using System;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;

namespace Melvitia.CommunicationLibrary.Protocols.FlashMonitorProtocol
{
	/// <summary>
	/// Tato trida obsahuje logiku k sestaveni paketu podle definice FlashMonitor Protokolu
	/// </summary>
	public class FlashMonitorPacketBuilder : PacketBuilder
	{
		public override PacketBuilderResultEnum ParsePacket(Packet packet)
		{
			throw new InvalidOperationException("Function ParsePacket is not intended for use with FlashMonitor.");
		}

		public override PacketBuilderResultEnum BuildPacket(Packet packet)
		{
			if (packet == null || !(packet is FlashMonitorRequestPacket))
			{
				throw new ArgumentException("Illegal value of parameter packet");
			}
			FlashMonitorRequestPacket sendPacket = (FlashMonitorRequestPacket)packet;
			// Same array reference, not a copy, so later edits to SendData also change RawPacket.
			sendPacket.RawPacket = sendPacket.SendData;
			return PacketBuilderResultEnum.Ok;
		}
	}
}
