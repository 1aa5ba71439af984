using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.ULogger
{
	/// <summary>
	/// Data of the ULogger operations; the service holds no ULogger operation thread, so it refuses
	/// their operations (OpNotSupportedByDevice).
	/// </summary>
	[DataContract]
	[KnownType(typeof(ULoggerWriteConfRequestData))]
	public class ULoggerRequestData : OpRequestDataWithSecureCommCredentials
	{
	}

	[DataContract]
	public class ULoggerWriteConfRequestData : OpChainSuccessorRequestData
	{
		[DataMember]
		public SecureCommCredentials SecureCommCredentials { get; set; }

		[DataMember]
		public byte[] ConfData { get; set; }
	}

	[DataContract]
	[KnownType(typeof(ULoggerReadConfResponseData))]
	[KnownType(typeof(ULoggerReadDataMemoryResponseData))]
	[KnownType(typeof(ULoggerKeepEditConfFromPcModeResponseData))]
	public class ULoggerResponseData : OpResponseData
	{
	}

	[DataContract]
	public class ULoggerReadConfResponseData : ULoggerResponseData, IReadConfResponseData
	{
		[DataMember]
		public byte[] FwVerArr { get; set; }

		[DataMember]
		public byte[] ConfData { get; set; }

		[DataMember]
		public byte[] DeviceInfoData { get; set; }
	}

	[DataContract]
	public class ULoggerReadDataMemoryResponseData : ULoggerResponseData, IRecordsResponseData, IRecordRamUCData
	{
		[DataMember]
		public ULoggerReadConfResponseData ReadConf { get; set; }

		[DataMember]
		public byte[] Data { get; set; }

		[DataMember]
		public byte[] RamUcData { get; set; }

		[DataMember]
		public byte[] OperatingLogData { get; set; }

		IReadConfResponseData IRecordsResponseData.ReadConfData { get { return ReadConf; } }
	}

	[DataContract]
	public class ULoggerKeepEditConfFromPcModeResponseData : OpChainAncestorResponseData
	{
		[DataMember]
		public ULoggerReadConfResponseData readConfResponseData { get; set; }
	}
}
