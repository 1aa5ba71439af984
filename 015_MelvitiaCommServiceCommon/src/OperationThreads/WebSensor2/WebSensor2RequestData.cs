/*
 * Common base for WebSensor2 requests, inheriting optional secure-communication credentials. Its
 * KnownType list lets the serializer carry each concrete WebSensor2 request where this base type
 * is declared.
 */
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	[DataContract]
	[KnownType(typeof(WebSensor2ReadConfRequestData))]
	[KnownType(typeof(WebSensor2WriteToRtcRequestData))]
	[KnownType(typeof(WebSensor2KeepEditConfFromPcModeRequestData))]
	[KnownType(typeof(WebSensor2ReadCurrentMeasuredDataRequestData))]
	[KnownType(typeof(WebSensor2LoginRequestData))]
	[KnownType(typeof(WebSensor2WriteConfRequestData))]
	[KnownType(typeof(WebSensor2ReadChannelInfoRequestData))]
	[KnownType(typeof(WebSensor2DetectProbesRequestData))]
    public class WebSensor2RequestData : OpRequestDataWithSecureCommCredentials
    {
    }
}
