/*
 * Adapts the shared Beltevo packet builder to MS6-55 packets. The base builder reads and writes
 * the packet's second byte through two hooks, and here that byte maps to RS485Address. Building
 * and parsing therefore only work with MS6_55Packet instances.
 */
using System;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MS6_55Protocol
{
    /// <summary>
    /// Tato trida obsahuje logiku k sestaveni paketu podle definice MS6-55 protokolu
    /// </summary>
    internal class MS6_55PacketBuilder : BeltevoProtocolsPacketBuilder
    {
		protected override void SetSecondByte(BeltevoProtocolPacket packet, byte value)
		{
			// Any other packet type, and null, fails this test and is rejected, because only
			// MS6_55Packet has the address property.
			if (!(packet is MS6_55Packet))
			{
				throw new ArgumentException();
			}
			((MS6_55Packet)packet).RS485Address = value;
		}

		protected override byte GetSecondByte(BeltevoProtocolPacket packet)
		{
			if (!(packet is MS6_55Packet))
			{
				throw new ArgumentException();
			}
			return ((MS6_55Packet)packet).RS485Address;
		}

		/// <summary>
		/// Limit of 64 request data bytes, given to the base builder through this override.
		/// </summary>
		protected override int MaxRequestDataLength => 64;
    }
}
