/*
 * Common base for WebSensor2 operation results, with no fields of its own. The KnownType list lets
 * the serializer return each concrete WebSensor2 result, from ping to channel info, where this
 * base type is declared.
 */
using System.Runtime.Serialization;

using EvdaVan;
using Melvitia.Types;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	[DataContract]
	[KnownType(typeof(WebSensor2PingResponseData))]
	[KnownType(typeof(WebSensor2ReadCurrentDevStatesResponseData))]
	[KnownType(typeof(WebSensor2ReadFromRtcResponseData))]
	[KnownType(typeof(WebSensor2ReadConfResponseData))]
	[KnownType(typeof(WebSensor2ReadCurrentMeasuredDataResponseData))]
	[KnownType(typeof(WebSensor2LoginResponseData))]
	[KnownType(typeof(WebSensor2KeepEditConfFromPcModeResponseData))]
	[KnownType(typeof(WebSensor2ReadChannelInfoResponseData))]
    public class WebSensor2ResponseData : OpResponseData
    {
    }
}
