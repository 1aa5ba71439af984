/*
 * Request for the WebSensor2 KeepEditConfFromPcMode operation, carrying NConf and a nested
 * read-configuration request.
 */
using System;
using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	[DataContract]
	public class WebSensor2KeepEditConfFromPcModeRequestData : WebSensor2RequestData
	{
		#region DataMembers
		[DataMember]
		public byte NConf { get; set; }
		
		[DataMember]
		public bool ReadConfNoMatterNConfEquals { get; set; }  // only used when reading configuration automatically
		
		[DataMember]
		public WebSensor2ReadConfRequestData readConfRequestData { get; set; }  // only used when reading configuration automatically
		#endregion
		
		/// <summary>
		/// Runs the inherited checks, then requires the nested request in every case and validates
		/// it too.
		/// </summary>
		public override void Verify()
		{
			base.Verify();
			
			if (readConfRequestData == null)
				throw new ArgumentNullException("readConfRequestData");
			readConfRequestData.Verify();	
		}		
	}
}
