/*
 * Base exception for the communication service, offering the standard message and inner-exception
 * constructor forms to derived exceptions.
 */
namespace Melvitia.Exceptions
{
	using System;

	public class CommServiceException : Exception
	{
		public CommServiceException()
		{
		}

		public CommServiceException(string message) : base(message)
		{
		}

		public CommServiceException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
