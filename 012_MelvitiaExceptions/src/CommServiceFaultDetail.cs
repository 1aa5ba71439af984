/*
 * Turns an exception into a data-contract object holding its message, stack trace and runtime type
 * name, and converts any inner exception into a nested detail. The KnownType attributes let the
 * two derived detail classes be serialized wherever this base type is declared.
 */
namespace Melvitia.Exceptions
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	[KnownType(typeof(DevCommExcDetail))]
	[KnownType(typeof(OperationExcDetail))]
	public class CommServiceFaultDetail
	{
		private CommServiceFaultDetail innerException;

		private string message;

		private string stackTrace;

		private string type;

		public CommServiceFaultDetail(Exception exception)
		{
			if (exception == null)
			{
				throw new ArgumentNullException("Parameter exception must not be null.");
			}

			this.message = exception.Message;

			this.stackTrace = exception.StackTrace;

			// GetType() returns the runtime type, so a DevCommException records its own full type
			// name rather than that of Exception.
			this.type = exception.GetType().ToString();

			if (exception.InnerException != null)
			{
				// The inner exception is converted through ExcHelper.ExceptionToDetail; when there
				// is no inner exception, this field stays null.
				this.innerException = ExcHelper.ExceptionToDetail(exception.InnerException);
			}
		}

		[DataMember]
		public CommServiceFaultDetail InnerException
		{
			get
			{
				return this.innerException;
			}

			set
			{
				this.innerException = value;
			}
		}

		[DataMember]
		public string Message
		{
			get
			{
				return this.message;
			}

			set
			{
				this.message = value;
			}
		}

		[DataMember]
		public string StackTrace
		{
			get
			{
				return this.stackTrace;
			}

			set
			{
				this.stackTrace = value;
			}
		}

		[DataMember]
		public string Type
		{
			get
			{
				return this.type;
			}

			set
			{
				this.type = value;
			}
		}
	}
}
