using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.MspBootloader
{
	/// <summary>
	/// Request data of the MspBootloader operations; the service holds no MspBootloader operation thread, so it
	/// refuses their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	public class MspBootloaderRequestData : OpRequestData
	{
	}

	[DataContract]
	public class MspBootloaderResponseData : OpResponseData
	{
	}
}
