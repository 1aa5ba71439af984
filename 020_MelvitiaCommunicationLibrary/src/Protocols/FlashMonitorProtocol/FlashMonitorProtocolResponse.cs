/*
 * Response for the FlashMonitor protocol. It holds the reply packet filled by InternalReceive and
 * the read settings copied from the request. The constructor turns off base error checks and
 * repeat attempts, so only the prefix check in InternalReceive judges a reply.
 */
using Melvitia.CommunicationLibrary.Configurations;
using System;
using System.Text;
using Melvitia.StringUtils;
using Melvitia.Exceptions;

namespace Melvitia.CommunicationLibrary.Protocols.FlashMonitorProtocol
{
	/// <summary>
	/// Zapouzdřuje informace o přijaté odpovědi na žádost o obouvací komunikaci s FlashMonitorem.
	/// </summary>
	public class FlashMonitorProtocolResponse : Response
	{
		#region constructors
		public FlashMonitorProtocolResponse() : base()
		{
			this.Packet = new FlashMonitorResponsePacket();
			// Disables error-response checking and both repeat attempts, and sets the list of
			// repeat codes to null.
			PerformErrorResponseCheck = false;
			RepeatAttemptIfErrorResponseDetected = false;
			ErrorResponseRepeatForResponseCodes = null;
			RepeatAttemptIfUnexpectedResponseDetected = false;
		}
		#endregion

		public FlashMonitorResponsePacket Packet { get; private set; }
		/// <summary>
		/// Setters are internal, so code outside the assembly fills these only through
		/// SetFromRequest.
		/// </summary>
		internal byte[] ExpectedReceiveDataPrefix { get; set; }
		internal int ExpectedReceiveDataLength { get; set; }
		
		internal bool SpinwaitInsteadOfCheckingResponse { get; set; } = false;
		internal byte SpinwaitMiliseconds { get; set; }

		public override string ToDebugString()
		{
			// Base debug text first, then the prefix as hex or NULL, then the packet text
			// indented.
			StringBuilder sb = new StringBuilder(base.ToDebugString());
			sb.AppendLine(String.Format("ExpectedReceiveData: {0}", ExpectedReceiveDataPrefix != null ? BitConverter.ToString(ExpectedReceiveDataPrefix) : "NULL"))
				.AppendLine("Packet:")
				.AppendLine();
			Packet.ToDebugString().AppendWithIndent(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Copies all four read settings from the request. AfterSendHandler copies only prefix and
		/// length, so wait mode reaches the response through this method.
		/// </summary>
		public void SetFromRequest(FlashMonitorProtocolRequest req)
		{
			this.ExpectedReceiveDataPrefix = req.ExpectedReceiveDataPrefix;
			this.ExpectedReceiveDataLength = req.ExpectedReceiveDataLength;
			this.SpinwaitInsteadOfCheckingResponse = req.SpinwaitInsteadOfCheckingResponse;
			this.SpinwaitMiliseconds = req.SpinwaitMiliseconds;
		}
	}
}
