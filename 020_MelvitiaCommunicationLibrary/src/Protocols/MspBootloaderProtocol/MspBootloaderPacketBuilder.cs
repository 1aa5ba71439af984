/*
 * Builds MSP bootloader requests, which are sent as raw bytes. BuildPacket puts the request
 * packet's SendData into RawPacket unchanged, with no framing or checksum. ParsePacket always
 * throws, because MspBootloaderProtocol reads replies byte by byte instead of parsing them.
 */
using System;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;

namespace Melvitia.CommunicationLibrary.Protocols.MspBootloaderProtocol
{
	/// <summary>
	/// Tato trida obsahuje logiku k sestaveni paketu podle definice MspBootloader protokolu
	/// </summary>
	public class MspBootloaderPacketBuilder : PacketBuilder
	{
		public override PacketBuilderResultEnum ParsePacket(Packet packet)
		{
			throw new InvalidOperationException("Function ParsePacket is not indtended for use with MspBootloader.");
		}

		public override PacketBuilderResultEnum BuildPacket(Packet packet)
		{
			if (packet == null || !(packet is MspBootloaderRequestPacket))
			{
				throw new ArgumentException("Illegal value of parameter packet");
			}
			MspBootloaderRequestPacket sendPacket = (MspBootloaderRequestPacket)packet;
			// Assigns the same array reference, so RawPacket and SendData are one array.
			sendPacket.RawPacket = sendPacket.SendData;
			return PacketBuilderResultEnum.Ok;
		}
	}
}
