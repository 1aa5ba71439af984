/*
 * Serializable detail for an OperationException: the base fields plus the operation error code,
 * copied at construction and exposed as a read-write data member.
 */
namespace Melvitia.Exceptions
{
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using Melvitia.Exceptions;

	[DataContract]
	public class OperationExcDetail : CommServiceFaultDetail
	{
		private OperationErrorEnum error;

		public OperationExcDetail(OperationException exception) : base(exception)
		{
			this.error = exception.Error;
		}

		[DataMember]
		public OperationErrorEnum Error
		{
			get
			{
				return this.error;
			}

			set
			{
				this.error = value;
			}
		}
	}
}
