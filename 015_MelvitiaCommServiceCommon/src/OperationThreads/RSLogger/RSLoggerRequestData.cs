using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.RSLogger
{
	/// <summary>
	/// Request data of the RSLogger operations; the service holds no RSLogger operation thread, so it
	/// refuses their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	public class RSLoggerRequestData : OpRequestData
	{
	}

	[DataContract]
	public class RSLoggerResponseData : OpResponseData
	{
	}
}
