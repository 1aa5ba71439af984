/*
 * Serializable detail for a device communication exception. Besides the base fields, it copies the
 * error kind, the device response code and its device type, and turns each related exception into
 * a nested detail of the same class.
 */
namespace Melvitia.Exceptions
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Melvitia.Exceptions;
	using Melvitia.Types;

	[DataContract]
	public class DevCommExcDetail : CommServiceFaultDetail
	{
		public DevCommExcDetail(DevCommException exception) : base(exception)
		{
			this.Error = exception.Error;
			this.DeviceErrorResponseCode = exception.DeviceErrorResponseCode;
			this.DeviceErrorResponseCodeDevType = exception.DeviceErrorResponseCodeDevType;
			// The list is created only when related exceptions exist, so it is null, not empty,
			// when there are none.
			if (exception.RelatedExceptionsCount() > 0)
			{
				this.RelatedExceptions = new List<DevCommExcDetail>();
				for (int i = 0; i < exception.RelatedExceptionsCount(); i++)
				{
					this.RelatedExceptions.Add(new DevCommExcDetail(exception.GetRelatedException(i)));
				}
			}
		}

		[DataMember]
		public DevCommErrorEnum Error { get; private set; }

		[DataMember]
		public byte DeviceErrorResponseCode { get; private set; }

		[DataMember]
		public DevType DeviceErrorResponseCodeDevType { get; private set; }

		[DataMember]
		public List<DevCommExcDetail> RelatedExceptions;
	}
}
