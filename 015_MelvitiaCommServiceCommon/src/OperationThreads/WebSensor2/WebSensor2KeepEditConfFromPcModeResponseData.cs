using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	[DataContract]
	public class WebSensor2KeepEditConfFromPcModeResponseData : WebSensor2ResponseData, IOpChainAncestorResponseData
	{
		#region DataMembers
		[DataMember]
		public byte NConf { get; set; }  // only valid when the type of operation is automatic
		
		[DataMember]
		public WebSensor2ReadConfResponseData readConfResponseData { get; set; }  // only valid when the type of operation is automatic
		#endregion		
	}
}
