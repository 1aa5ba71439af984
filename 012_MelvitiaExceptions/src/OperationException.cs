/*
 * Exception that carries an operation error code along with the usual message and inner exception.
 * The code is fixed at construction and cannot be changed afterwards.
 */
namespace Melvitia.Exceptions
{
	using System;

	using Melvitia.Exceptions;

	public class OperationException : CommServiceException
	{
		private OperationErrorEnum error;

		/// <summary>
		/// An exception built from a message alone gets the Unspecified error code.
		/// </summary>
		public OperationException(string message) : base(message)
		{
			this.error = OperationErrorEnum.Unspecified;
		}

		/// <summary>
		/// This form leaves the message to Exception's default, while the inner-exception form
		/// passes an empty string.
		/// </summary>
		public OperationException(OperationErrorEnum error)
		{
			this.error = error;
		}

		public OperationException(string message, OperationErrorEnum error) : base(message)
		{
			this.error = error;
		}

		public OperationException(Exception innerException, OperationErrorEnum error) : base(String.Empty, innerException)
		{
			this.error = error;
		}

		public OperationException(string message, Exception innerException, OperationErrorEnum error)
			: base(message, innerException)
		{
			this.error = error;
		}

		public OperationErrorEnum Error 
		{
			get
			{
				return this.error;
			}
		}
	}
}
