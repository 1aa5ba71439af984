/*
 * Each public property reads the single exception given at construction and builds its text on
 * demand, so nothing is cached. User texts come from one pair of GetUserMessage overloads: one
 * dispatches on the runtime exception type, the other on the kind of serialized fault detail, and
 * both end in GetDevCommText or GetOperationText, which look up localized resources by a key built
 * from the enum name. Service fault details form a chain of their own, separate from
 * InnerException, so both chains are walked. FullDebug recurses through related exceptions, fault
 * details and inner exceptions, indenting each level.
 */
namespace Melvitia.Exceptions
{
	using System;
	using System.ServiceModel;
	using System.Text;

	using Melvitia.Exceptions.Resources;

	/// <summary>
	/// Explains an exception: a message for the user, the same followed by the messages of all inner
	/// exceptions, and a full dump for the debug log. A fault that came from the communication
	/// service is explained by the detail it carries.
	/// </summary>
	public class ExcExplorer
	{
		/// <summary>
		/// Added once per nesting level in FullDebug, so a node two levels down is prefixed with
		/// eight spaces.
		/// </summary>
		private const string Indent = "    ";

		/// <summary>
		/// May be null; every property then returns Texts.Null instead of throwing.
		/// </summary>
		private readonly Exception exception;

		public ExcExplorer(Exception exception)
		{
			this.exception = exception;
		}

		public string UserMessage
		{
			get
			{
				return this.exception == null ? Texts.Null : GetUserMessage(this.exception);
			}
		}

		/// <summary>
		/// One line per message: the outer exception, then each InnerException in order, then, when
		/// the outer one is a service fault, each inner detail of its Detail.
		/// </summary>
		public string UserMessageWithAllMessages
		{
			get
			{
				if (this.exception == null)
				{
					return Texts.Null;
				}

				StringBuilder sb = new StringBuilder(GetUserMessage(this.exception));
				// AppendLine goes before each appended message, so the result has no trailing
				// newline.
				for (Exception inner = this.exception.InnerException; inner != null; inner = inner.InnerException)
				{
					sb.AppendLine().Append(GetUserMessage(inner));
				}

				// Only the outermost exception's detail chain is walked; an inner fault
				// contributes just its own detail's message.
				FaultException<CommServiceFaultDetail> fault = this.exception as FaultException<CommServiceFaultDetail>;
				if (fault != null && fault.Detail != null)
				{
					for (CommServiceFaultDetail inner = fault.Detail.InnerException; inner != null; inner = inner.InnerException)
					{
						sb.AppendLine().Append(GetUserMessage(inner));
					}
				}

				return sb.ToString();
			}
		}

		public string FullDebug
		{
			get
			{
				if (this.exception == null)
				{
					return Texts.Null;
				}

				StringBuilder sb = new StringBuilder();
				AppendDebug(sb, this.exception, string.Empty);
				return sb.ToString();
			}
		}

		/// <summary>
		/// Checks run from most to least specific: FaultException&lt;T&gt; derives from
		/// FaultException, which derives from CommunicationException, so moving a later test ahead
		/// of an earlier one would give the more general text.
		/// </summary>
		private static string GetUserMessage(Exception e)
		{
			if (e is DevCommException)
			{
				DevCommException devCommExc = (DevCommException)e;
				return GetDevCommText(devCommExc.Error, devCommExc.DeviceErrorResponseCode, OwnMessage(e.Message, e.GetType().FullName));
			}

			if (e is OperationException)
			{
				return GetOperationText(((OperationException)e).Error, OwnMessage(e.Message, e.GetType().FullName));
			}

			if (e is FaultException<CommServiceFaultDetail>)
			{
				CommServiceFaultDetail detail = ((FaultException<CommServiceFaultDetail>)e).Detail;
				// A fault with no detail falls back to the general text with the fault's own
				// message.
				return detail == null ? Join(Texts.SMExc, e.Message) : GetUserMessage(detail);
			}

			if (e is FaultException)
			{
				return Join(Texts.SMUnhandledExc, e.Message);
			}

			if (e is CommunicationException)
			{
				return Join(Texts.SMCommExc, e.Message);
			}

			if (e is CommServiceException)
			{
				return Join(Texts.CSExc, e.Message);
			}

			// Any other type shows its message unchanged; a null or empty message gives the
			// general text followed by NotAvailable.
			return string.IsNullOrEmpty(e.Message) ? Join(Texts.Exc, Texts.NotAvailable) : e.Message;
		}

		/// <summary>
		/// Mirrors the exception overload, but uses the detail's Type string where the exception
		/// overload uses the runtime type name.
		/// </summary>
		private static string GetUserMessage(CommServiceFaultDetail detail)
		{
			if (detail is DevCommExcDetail)
			{
				DevCommExcDetail devCommDetail = (DevCommExcDetail)detail;
				return GetDevCommText(devCommDetail.Error, devCommDetail.DeviceErrorResponseCode, OwnMessage(detail.Message, detail.Type));
			}

			if (detail is OperationExcDetail)
			{
				return GetOperationText(((OperationExcDetail)detail).Error, OwnMessage(detail.Message, detail.Type));
			}

			return Join(Texts.SMExc, detail.Message);
		}

		/// <summary>
		/// An error with its own text gets it; any other falls back to the general text with the
		/// error's name. A device error response also names the device's error code.
		/// </summary>
		private static string GetDevCommText(DevCommErrorEnum error, byte deviceErrorResponseCode, string message)
		{
			string text;
			// The device's code picks a resource key, so code 5 looks up "MsgCode5"; a missing
			// resource shows the bare number "5".
			if (error == DevCommErrorEnum.DeviceRespondedError)
			{
				text = Texts.CSDevExc_DeviceRespondedError + " " +
					(Texts.ResourceManager.GetString("MsgCode" + deviceErrorResponseCode, Texts.Culture) ?? deviceErrorResponseCode.ToString());
			}
			else if (error == DevCommErrorEnum.StartOfCommunicationDetectedDifferentDeviceThenExpected)
			{
				text = Texts.CSDevExc_DetectedDifferentDeviceThenExpected;
			}
			else
			{
				// ResourceManager.GetString returns null for a missing key, which falls back to
				// the general text plus the enum name, as in "<DevCommFailed text> (X)".
				text = Texts.ResourceManager.GetString("CSDevExc_" + error, Texts.Culture) ?? string.Format("{0} ({1})", Texts.CSDevExc_DevCommFailed, error);
			}

			return Join(text, message);
		}

		private static string GetOperationText(OperationErrorEnum error, string message)
		{
			string text;
			// Every error whose name starts this way shares one text with its name appended; no
			// per-error resource is looked up for them.
			if (error.ToString().StartsWith("OpIsChainSuccessorBut", StringComparison.Ordinal))
			{
				text = string.Format("{0} ({1})", Texts.CSOpExc_JoinChainOpFailed, error);
			}
			else
			{
				text = Texts.ResourceManager.GetString("CSOpExc_" + error, Texts.Culture) ?? string.Format("{0} ({1})", Texts.CSOpExc_Unspecified, error);
			}

			return Join(text, message);
		}

		/// <summary>
		/// An exception created without a message carries the framework's "Exception of type ... was
		/// thrown", which tells the user nothing the error's text does not; it counts as no message.
		/// </summary>
		private static string OwnMessage(string message, string typeName)
		{
			// The default message is built at run time, so the comparison matches in the current
			// UI language; only an exact match is dropped.
			return message == new Exception().Message.Replace(typeof(Exception).FullName, typeName) ? null : message;
		}

		private static string Join(string text, string message)
		{
			// For example Join("Failed", "timeout") gives "Failed: timeout", and a null message
			// gives "Failed".
			return string.IsNullOrEmpty(message) ? text : text + ": " + message;
		}

		private static void AppendDebug(StringBuilder sb, Exception e, string indent)
		{
			sb.Append(indent).AppendLine("Type: " + e.GetType().FullName);
			sb.Append(indent).AppendLine("Message: " + e.Message);

			DevCommException devCommExc = e as DevCommException;
			if (devCommExc != null)
			{
				sb.Append(indent).AppendLine(string.Format("Error: {0}; DeviceErrorResponseCode: {1} ({2})", devCommExc.Error, devCommExc.DeviceErrorResponseCode, devCommExc.DeviceErrorResponseCodeDevType));
			}

			OperationException operationExc = e as OperationException;
			if (operationExc != null)
			{
				sb.Append(indent).AppendLine("Error: " + operationExc.Error);
			}

			// StackTrace is null for an exception never thrown; AppendLine then writes only a
			// newline.
			sb.Append(indent).AppendLine("StackTrace:").Append(indent).AppendLine(e.StackTrace);

			if (devCommExc != null)
			{
				for (int i = 0; i < devCommExc.RelatedExceptionsCount(); i++)
				{
					sb.Append(indent).AppendLine("Related exception " + i + ":");
					AppendDebug(sb, devCommExc.GetRelatedException(i), indent + Indent);
				}
			}

			FaultException<CommServiceFaultDetail> fault = e as FaultException<CommServiceFaultDetail>;
			if (fault != null && fault.Detail != null)
			{
				sb.Append(indent).AppendLine("Fault detail:");
				AppendDebug(sb, fault.Detail, indent + Indent);
			}

			if (e.InnerException != null)
			{
				sb.Append(indent).AppendLine("Inner exception:");
				AppendDebug(sb, e.InnerException, indent + Indent);
			}
		}

		/// <summary>
		/// Same layout as the exception overload, driven by the serialized detail's fields; a null
		/// RelatedExceptions list is skipped.
		/// </summary>
		private static void AppendDebug(StringBuilder sb, CommServiceFaultDetail detail, string indent)
		{
			sb.Append(indent).AppendLine("Type: " + detail.Type);
			sb.Append(indent).AppendLine("Message: " + detail.Message);

			DevCommExcDetail devCommDetail = detail as DevCommExcDetail;
			if (devCommDetail != null)
			{
				sb.Append(indent).AppendLine(string.Format("Error: {0}; DeviceErrorResponseCode: {1} ({2})", devCommDetail.Error, devCommDetail.DeviceErrorResponseCode, devCommDetail.DeviceErrorResponseCodeDevType));
			}

			OperationExcDetail operationDetail = detail as OperationExcDetail;
			if (operationDetail != null)
			{
				sb.Append(indent).AppendLine("Error: " + operationDetail.Error);
			}

			sb.Append(indent).AppendLine("StackTrace:").Append(indent).AppendLine(detail.StackTrace);

			if (devCommDetail != null && devCommDetail.RelatedExceptions != null)
			{
				for (int i = 0; i < devCommDetail.RelatedExceptions.Count; i++)
				{
					sb.Append(indent).AppendLine("Related exception " + i + ":");
					AppendDebug(sb, devCommDetail.RelatedExceptions[i], indent + Indent);
				}
			}

			if (detail.InnerException != null)
			{
				sb.Append(indent).AppendLine("Inner exception:");
				AppendDebug(sb, detail.InnerException, indent + Indent);
			}
		}
	}
}
