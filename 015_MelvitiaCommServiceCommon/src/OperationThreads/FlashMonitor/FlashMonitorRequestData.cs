using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.FlashMonitor
{
	/// <summary>
	/// Request data of the FlashMonitor operations; the service holds no FlashMonitor operation thread, so it
	/// refuses their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	public class FlashMonitorRequestData : OpRequestData
	{
	}

	[DataContract]
	public class FlashMonitorResponseData : OpResponseData
	{
	}
}
