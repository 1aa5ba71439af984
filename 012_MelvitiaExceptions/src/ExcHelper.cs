namespace Melvitia.Exceptions
{
	using System;
	using System.ServiceModel;

	/// <summary>
	/// Turns an exception raised inside the communication service into the fault detail and the
	/// fault that carry it to the client.
	/// </summary>
	public static class ExcHelper
	{
		/// <summary>
		/// DevCommException and OperationException keep their error codes in their own detail types;
		/// any other exception gets the plain detail. Inner exceptions are converted the same way.
		/// </summary>
		public static CommServiceFaultDetail ExceptionToDetail(Exception exception)
		{
			if (exception is DevCommException)
			{
				return new DevCommExcDetail((DevCommException)exception);
			}

			if (exception is OperationException)
			{
				return new OperationExcDetail((OperationException)exception);
			}

			return new CommServiceFaultDetail(exception);
		}

		public static FaultException ExceptionToFault(Exception exception)
		{
			return new CommServiceFaultException(ExceptionToDetail(exception), new FaultReason(new ExcExplorer(exception).UserMessage));
		}

		/// <summary>
		/// Writes the detail as a CommServiceFaultDetail (the type the operations' FaultContract names,
		/// the derived detail type marked inside it), so the client reads it whatever its type. Mono
		/// writes a detail under the name of its own type, which the client then does not read.
		/// </summary>
		private class CommServiceFaultException : FaultException<CommServiceFaultDetail>
		{
			public CommServiceFaultException(CommServiceFaultDetail detail, FaultReason reason) : base(detail, reason)
			{
			}

			public override System.ServiceModel.Channels.MessageFault CreateMessageFault()
			{
				return System.ServiceModel.Channels.MessageFault.CreateFault(Code, Reason, Detail, new System.Runtime.Serialization.DataContractSerializer(typeof(CommServiceFaultDetail)));
			}
		}
	}
}
