/*
 * Common serializable root for request and response data, registering both abstract branches.
 */
using System.Runtime.Serialization;

namespace Melvitia.CommService.Common
{
	[DataContract]
	[KnownType(typeof(OpRequestData))]
	[KnownType(typeof(OpResponseData))]
    public abstract class OperationData
    {
        protected OperationData() { }
    }
}
