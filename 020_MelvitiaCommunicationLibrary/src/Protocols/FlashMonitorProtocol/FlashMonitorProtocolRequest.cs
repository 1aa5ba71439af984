/*
 * Request for the FlashMonitor protocol. It holds the bytes to send and describes the reply by an
 * expected prefix and total length. It can instead ask for a fixed wait without reading any reply.
 */
using Melvitia.CommunicationLibrary.Configurations;
using System;
using System.Text;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.FlashMonitorProtocol
{
	public class FlashMonitorProtocolRequest : Request
	{
		public FlashMonitorProtocolRequest(byte[] sendData, byte[] expectedReceiveDataPrefix, int expectedReceiveDataLength) : base()
		{
			Packet = new FlashMonitorRequestPacket()
			{
				SendData = sendData
			};
			// A null prefix means the reply is read unchecked; a length of 0 means nothing is
			// read.
			ExpectedReceiveDataPrefix = expectedReceiveDataPrefix;
			ExpectedReceiveDataLength = expectedReceiveDataLength;
		}

		public FlashMonitorRequestPacket Packet { get; private set; }

		public byte[] ExpectedReceiveDataPrefix { get; set; }   
		public int ExpectedReceiveDataLength { get; set; }

		/// <summary>
		/// When true, InternalReceive only waits and reads nothing, once SetFromRequest has copied
		/// this to the response.
		/// </summary>
		public bool SpinwaitInsteadOfCheckingResponse { get; set; } = false;

		/// <summary>
		/// A byte, so the value is 0 to 255 ms; InternalReceive waits about twice this.
		/// </summary>
		public byte SpinwaitMiliseconds { get; set; }

		public override string ToDebugString()
		{
			// Shows "Packet:" and the prefix as hex or NULL, then the packet text indented; length
			// and wait settings are not shown.
			StringBuilder sb = new StringBuilder("Packet:")
				.AppendLine()
				.AppendLine(String.Format("ExpectedReceiveData: {0}", ExpectedReceiveDataPrefix != null ? BitConverter.ToString(ExpectedReceiveDataPrefix) : "NULL"));
			Packet.ToDebugString().AppendWithIndent(sb);
			return sb.ToString();
		}
	}
}
