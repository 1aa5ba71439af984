/*
 * Response for the MSP bootloader protocol. It holds the reply packet whose RawPacket
 * InternalReceive fills, plus the expected prefix and length that AfterSendHandler copies from the
 * request. The constructor turns off the base error-response check and every repeat attempt, so
 * replies are judged only by the prefix check in InternalReceive.
 */
using Melvitia.CommunicationLibrary.Configurations;
using System;
using System.Text;
using Melvitia.StringUtils;
using Melvitia.Exceptions;

namespace Melvitia.CommunicationLibrary.Protocols.MspBootloaderProtocol
{
	/// <summary>
	/// Zapouzdřuje informace o přijaté odpovědi na žádost o obouvací komunikaci s MSP430.
	/// </summary>
	public class MspBootloaderProtocolResponse : Response
	{
		#region constructors
		public MspBootloaderProtocolResponse() : base()
		{
			this.Packet = new MspBootloaderResponsePacket();
			// Disables the error-response check and both kinds of repeat attempt, and sets the
			// list of repeat codes to null instead of a code list.
			PerformErrorResponseCheck = false;
			RepeatAttemptIfErrorResponseDetected = false;
			ErrorResponseRepeatForResponseCodes = null;
			RepeatAttemptIfUnexpectedResponseDetected = false;
		}
		#endregion

		public MspBootloaderResponsePacket Packet { get; private set; }
		public byte[] ExpectedReceiveDataPrefix { get; set; }
		public int ExpectedReceiveDataLength { get; set; }

		public override string ToDebugString()
		{
			// Begins with the base debug text, then the prefix as hex or NULL, then the packet
			// text indented.
			StringBuilder sb = new StringBuilder(base.ToDebugString());
			sb.AppendLine(String.Format("ExpectedReceiveData: {0}", ExpectedReceiveDataPrefix != null ? BitConverter.ToString(ExpectedReceiveDataPrefix) : "NULL"))
				.AppendLine("Packet:")
				.AppendLine();
			Packet.ToDebugString().AppendWithIndent(sb);
			return sb.ToString();
		}
	}
}
