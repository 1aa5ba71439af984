/*
 * Serializable base request for a chained follow-up operation; KnownType lets the two write-config
 * requests travel as this type.
 */
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using System.Runtime.Serialization;
using Melvitia.CommService.Common.OperationThreads.ULogger;



namespace Melvitia.CommService.Common
{
    [DataContract]
    [KnownType(typeof(MultiloggerWriteConfRequestData))]
    [KnownType(typeof(ULoggerWriteConfRequestData))]
    public class OpChainSuccessorRequestData : OpRequestData
    {
        [DataMember]
        public uint AncestorTicket {get; set;}

        /// <summary>
        /// It lacks DataMember, so it is not serialized.
        /// </summary>
        public OpChainAncestorResponseData AncestorResponseData { get; set; }
    }
}
