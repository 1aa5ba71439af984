/*
 * Request and response types for XPort configuration operations. A read names an area and gets its
 * bytes back; a write sends an area's bytes with an optional reset request. The KnownType lists
 * let these concrete types travel where the base types are declared.
 */
using System.Runtime.Serialization;

using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;

namespace Melvitia.CommService.Common.OperationThreads.XPort
{
	/// <summary>
	/// Используется для обозначения операции взаимодействия в СОМ-сервисом.
	/// </summary>
	[DataContract]
	[KnownType(typeof(XPortReadConfRequestData))]
	[KnownType(typeof(XPortWriteConfRequestData))]
    public class XPortRequestData : OpRequestData
    {
    }

    /// <summary>
    /// Используется для информирования клиента о результатах работы потока в СОМ-сервисе.
    /// </summary>
    [DataContract]
	[KnownType(typeof(XPortReadConfResponseData))]
    public class XPortResponseData : OpResponseData
    {
    }

	[DataContract]
	public class XPortReadConfRequestData : XPortRequestData
	{
		#region DataMembers

		[DataMember]
		public AreaEnum Area { get; set; }
		#endregion
	}

	[DataContract]
	public class XPortReadConfResponseData : XPortResponseData
	{
		#region DataMembers
		
		[DataMember]
		public byte[] Data { get; set; }
		#endregion	
	}

    [DataContract]
	public class XPortWriteConfRequestData : XPortRequestData
	{
		#region DataMembers
		
		[DataMember]
		public AreaEnum Area { get; set; }
		
		[DataMember]
		public byte[] Data { get; set; }
		
        [DataMember]
		public bool ResetRequested { get; set; }
		#endregion
		
		/// <summary>
		/// Data must exist, and its length must equal the size that Consts.AREA_LENS gives for the
		/// selected Area; this override does not call the inherited Verify.
		/// </summary>
		public override void Verify()
		{
			// general verification
			if (Data == null)
				throw new System.ArgumentNullException("Data");
			
			if (Data.Length != Consts.AREA_LENS[Area])
				throw new System.ArgumentOutOfRangeException("Data");
		}
	}
}
