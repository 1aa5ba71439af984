/*
 * Serializable, empty base for responses that start an operation chain; the KnownType attributes
 * let DataContract serialization carry the two listed keep-edit-config response types where this
 * type is declared.
 */
using System.Runtime.Serialization;
using Melvitia.CommService.Common.OperationThreads.ULogger;
using Melvitia.CommService.Common.OperationThreads.Multilogger;

namespace Melvitia.CommService.Common
{
    [DataContract]
    [KnownType(typeof(MultiloggerKeepEditConfFromPcModeResponseData))]
    [KnownType(typeof(ULoggerKeepEditConfFromPcModeResponseData))]
    public class OpChainAncestorResponseData : OpResponseData, IOpChainAncestorResponseData
    {
    }
}
