using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.Commeter
{
	/// <summary>
	/// Request data of the Commeter operations; the service holds no Commeter operation thread, so it
	/// refuses their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	public class CommeterRequestData : OpRequestData
	{
	}

	[DataContract]
	public class CommeterResponseData : OpResponseData
	{
	}
}
