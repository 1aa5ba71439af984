/*
 * MS6-55 packet: the Beltevo packet fields plus an RS485 address. ToString gives a multi-line
 * display form, and ToDebugString adds the address after the base debug output.
 */
using Melvitia.CommunicationLibrary.Configurations;
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MS6_55Protocol
{
	/// <summary>
	/// Třída představující základní informace ohledně paketů podle MS6-55 protokolu
	/// </summary>
	public class MS6_55Packet : BeltevoProtocolPacket
	{
		/// <summary>
		/// Stays 0 when the parameterless constructor is used, as it is for a new response packet.
		/// </summary>
		public byte RS485Address { get; set; } = 0x00;
		public MS6_55Packet(byte sender, byte RS485Address, byte commandCode, byte[] subAddress, byte[] data) : base(sender, commandCode, subAddress, data)			
		{
			this.RS485Address = RS485Address;
		}

		public MS6_55Packet() : base()
		{

		}

		public override string ToString()
		{
			// Data shows as "null" when missing, "empty" for a zero-length array, and otherwise as
			// dash-separated hex pairs such as 01-A0.
			string dataStr = "null";
			if (Data != null)
			{
				dataStr = (Data.Length == 0 ? "empty" : BitConverter.ToString(Data));
			}
			return String.Format("ExpectedPacketLength: {0}\n" +
				"Sender: {1}\n" +
				"RS485Address: {2}\n" +
				"CommandCode:{3}\n" +
				"SubAddress: {4}\n" +
				"Data:{5}\n", ExpectedPacketLength, Sender, RS485Address, CommandCode, BitConverter.ToString(SubAddress), dataStr);
		}

		public override string ToDebugString()
		{
			StringBuilder sb = new StringBuilder(base.ToDebugString());
			// The address is written in decimal, so 0x0A appears as 10.
			sb.AppendLine(String.Format("RS485Address: {0}", RS485Address));
			return sb.ToString();
		}
	}
}
