/*
 * Request for the MSP bootloader protocol. It holds the bytes to send in an
 * MspBootloaderRequestPacket and describes the expected reply by a prefix to match and a total
 * length. The protocol copies these to the response before reading.
 */
using System;
using System.Text;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.MspBootloaderProtocol
{
	/// <summary>
	/// Zapouzdřuje informace o žádosti o bootovací komunikaci MSP430, které jsou potřeba protokolem MspBootloader.
	/// </summary>
	public class MspBootloaderProtocolRequest : Request
	{
		/// <summary>
		/// A null expectedReceiveDataPrefix makes the reply be read without checking, and a length
		/// of 0 means no reply is read at all.
		/// </summary>
		public MspBootloaderProtocolRequest(byte[] sendData, byte[] expectedReceiveDataPrefix, int expectedReceiveDataLength) : base()
		{
			Packet = new MspBootloaderRequestPacket()
			{
				SendData = sendData
			};
			ExpectedReceiveDataPrefix = expectedReceiveDataPrefix;
			ExpectedReceiveDataLength = expectedReceiveDataLength;
		}

		public MspBootloaderRequestPacket Packet { get; private set; }

		public byte[] ExpectedReceiveDataPrefix { get; set; }
		public int ExpectedReceiveDataLength { get; set; }

		public override string ToDebugString()
		{
			// Debug text starts with "Packet:" and the prefix as hex or NULL; the expected length
			// is not shown.
			StringBuilder sb = new StringBuilder("Packet:")
				.AppendLine()
				.AppendLine(String.Format("ExpectedReceiveData: {0}", ExpectedReceiveDataPrefix != null ? BitConverter.ToString(ExpectedReceiveDataPrefix) : "NULL"));
			// The packet's own debug text is added to sb through AppendWithIndent.
			Packet.ToDebugString().AppendWithIndent(sb);
			return sb.ToString();
		}
	}
}
