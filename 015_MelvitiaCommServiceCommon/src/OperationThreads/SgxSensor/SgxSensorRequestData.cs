using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.SgxSensor
{
	/// <summary>
	/// Request data of the SgxSensor operations; the service holds no SgxSensor operation thread, so it
	/// refuses their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	public class SgxSensorRequestData : OpRequestData
	{
	}

	[DataContract]
	public class SgxSensorResponseData : OpResponseData
	{
	}
}
