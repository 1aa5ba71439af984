/*
 * Response data carrying a device identification, serialized through data contracts alongside the
 * base response fields.
 */
using System.Runtime.Serialization;

using Melvitia.CommunicationLibrary.DeviceIdentification;


namespace Melvitia.CommService.Common.OperationThreads.DummySearchDevice
{
    [DataContract()]
    public class AutodetectPingResponseData: OpResponseData
    {
        /// <summary>
        /// Marked as a data member so it is serialized with the response.
        /// </summary>
        [DataMember()]
        public DeviceIdent DevIdent { get; set; }        
    }
}
