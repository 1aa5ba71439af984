using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.LoraSensor
{
	/// <summary>
	/// Request data of the LoraSensor operations; the service holds no LoraSensor operation thread, so it
	/// refuses their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	public class LoraSensorRequestData : OpRequestData
	{
	}

	[DataContract]
	public class LoraSensorResponseData : OpResponseData
	{
	}
}
