/*
 * Exception for failed device communication, created only through static factories because both
 * constructors are private. Create handles every error kind except DeviceRespondedError. That kind
 * must go through CreateErrorResponse, which sets the device's response code and device type but
 * no message or inner exception. Related exceptions can be attached afterwards and are read back
 * by count and index, which is how DevCommExcDetail serializes them.
 */
namespace Melvitia.Exceptions
{
	using System;
	using System.Collections.Generic;

	using Melvitia.Exceptions;
	using Melvitia.Types;

	/// <summary>
	/// Exception giving information about communication failure with device.
	/// </summary>
	public class DevCommException : CommServiceException
	{
		/// <summary>
		/// Created on the first add, so null means nothing has been added.
		/// </summary>
		private List<DevCommException> relatedExceptions;

		public DevCommErrorEnum Error { get; private set; }

		public byte DeviceErrorResponseCode { get; private set; }

		public DevType DeviceErrorResponseCodeDevType { get; private set; }

		public void AddRelatedException(DevCommException exc)
		{
			if (this.relatedExceptions == null)
			{
				this.relatedExceptions = new List<DevCommException>();
			}

			this.relatedExceptions.Add(exc);
		}

		public int RelatedExceptionsCount()
		{
			if (this.relatedExceptions == null)
			{
				return 0;
			}

			return this.relatedExceptions.Count;
		}

		public DevCommException GetRelatedException(int index)
		{
			// Callers should check RelatedExceptionsCount first, because when none have been added
			// even index 0 throws here and not as out of range.
			if (this.relatedExceptions == null)
			{
				throw new InvalidOperationException("No related exception exists.");
			}

			if (index < 0 || index >= this.relatedExceptions.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}

			return this.relatedExceptions[index];
		}

		private DevCommException()
		{
		}

		private DevCommException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public static DevCommException Create(string message)
		{
			return Create(message, null, DevCommErrorEnum.Unspecified);
		}

		public static DevCommException Create(DevCommErrorEnum error)
		{
			// The error-only and exception-only overloads pass an empty message, not null.
			return Create(String.Empty, null, error);
		}

		public static DevCommException Create(string message, DevCommErrorEnum error)
		{
			return Create(message, null, error);
		}

		public static DevCommException Create(Exception innerException, DevCommErrorEnum error)
		{
			return Create(String.Empty, innerException, error);
		}

		public static DevCommException Create(string message, Exception innerException, DevCommErrorEnum error)
		{
			// This check stops a device-responded error from being built without its response code
			// and device type.
			if (error == DevCommErrorEnum.DeviceRespondedError)
			{
				throw new ArgumentException("When parameter error==ErrorResponseFromDevice call CreateErrorResponse instead of Create.");
			}

			return new DevCommException(message, innerException) { Error = error };
		}

		public static DevCommException CreateErrorResponse(byte deviceErrorResponseCode, DevType deviceErrorResponseCodeDevType)
		{
			return new DevCommException { Error = DevCommErrorEnum.DeviceRespondedError, DeviceErrorResponseCode = deviceErrorResponseCode, DeviceErrorResponseCodeDevType = deviceErrorResponseCodeDevType };
		}
	}
}
