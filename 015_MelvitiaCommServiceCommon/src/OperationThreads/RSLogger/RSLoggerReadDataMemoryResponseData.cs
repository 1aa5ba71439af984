using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.RSLogger
{
	/// <summary>
	/// The RS logger's configuration as read with its record; FwVer is the firmware version the RS
	/// logger's record decoder takes.
	/// </summary>
	[DataContract]
	public class RSLoggerReadConfResponseData : RSLoggerResponseData, IReadConfResponseData
	{
		[DataMember]
		public byte[] FwVerArr { get; set; }

		[DataMember]
		public byte[] ConfData { get; set; }

		[DataMember]
		public byte[] DeviceInfoData { get; set; }

		[DataMember]
		public int FwVer { get; set; }
	}

	[DataContract]
	public class RSLoggerReadDataMemoryResponseData : RSLoggerResponseData, IRecordsResponseData
	{
		[DataMember]
		public byte[] Data { get; set; }

		[DataMember]
		public RSLoggerReadConfResponseData ReadConfDataRSLogger { get; set; }

		public IReadConfResponseData ReadConfData { get { return ReadConfDataRSLogger; } }
	}
}
