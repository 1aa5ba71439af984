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
			return new FaultException<CommServiceFaultDetail>(ExceptionToDetail(exception), new FaultReason(new ExcExplorer(exception).UserMessage));
		}
	}
}
