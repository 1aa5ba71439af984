/*
 * Declares the WebSensor2 request and response contracts as empty subclasses, so each operation is
 * told apart only by its runtime type.
 */
using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	// The WebSensor2 request and response types that 015's KnownType lists name. The service holds
	// no WebSensor2 operation thread, so it refuses their operations (OpNotSupportedByDevice).

	[DataContract]
	public class WebSensor2ReadConfRequestData : WebSensor2RequestData
	{
	}

	[DataContract]
	public class WebSensor2WriteToRtcRequestData : WebSensor2RequestData
	{
	}

	[DataContract]
	public class WebSensor2ReadCurrentMeasuredDataRequestData : WebSensor2RequestData
	{
	}

	/// <summary>
	/// Unlike the ULogger write-conf request, this one declares no ConfData payload.
	/// </summary>
	[DataContract]
	public class WebSensor2WriteConfRequestData : WebSensor2RequestData
	{
	}

	[DataContract]
	public class WebSensor2ReadChannelInfoRequestData : WebSensor2RequestData
	{
	}

	[DataContract]
	public class WebSensor2DetectProbesRequestData : WebSensor2RequestData
	{
	}

	/// <summary>
	/// Responses add no members, so a deserialized one holds only what the response base holds.
	/// </summary>
	[DataContract]
	public class WebSensor2ReadCurrentDevStatesResponseData : WebSensor2ResponseData
	{
	}

	[DataContract]
	public class WebSensor2ReadFromRtcResponseData : WebSensor2ResponseData
	{
	}

	[DataContract]
	public class WebSensor2ReadConfResponseData : WebSensor2ResponseData
	{
	}

	[DataContract]
	public class WebSensor2ReadCurrentMeasuredDataResponseData : WebSensor2ResponseData
	{
	}

	/// <summary>
	/// A type added here deserializes through its base only once that base's KnownType list names
	/// it.
	/// </summary>
	[DataContract]
	public class WebSensor2ReadChannelInfoResponseData : WebSensor2ResponseData
	{
	}
}
