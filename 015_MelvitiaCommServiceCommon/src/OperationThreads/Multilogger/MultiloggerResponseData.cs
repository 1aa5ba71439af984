/*
 * Holds the Multilogger response data returned over WCF. The base lists its derived responses as
 * known types so the serializer can return them where the base is declared. The data-memory
 * response carries the configuration read with it. The write-configuration response carries the
 * data memory read before writing, and the keep-edit response carries the configuration when it
 * was read. The current device states take the info fields their answer lacks from an attached
 * ping response.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

using Melvitia.CommService.Common.Common;

namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
	[DataContract]
	[KnownType(typeof(MultiloggerPingResponseData))]
	[KnownType(typeof(MultiloggerReadConfResponseData))]
	[KnownType(typeof(MultiloggerReadDataMemoryResponseData))]
	[KnownType(typeof(MultiloggerReadFromRtcResponseData))]
	[KnownType(typeof(MultiloggerReadCurrentDevStatesResponseData))]
	[KnownType(typeof(MultiloggerReadCurrentMeasuredDataResponseData))]
	[KnownType(typeof(MultiloggerKeepEditConfFromPcModeResponseData))]
	[KnownType(typeof(MultiloggerWriteConfResponseData))]
	public class MultiloggerResponseData : OpResponseData
	{
	}

	[DataContract]
	public class MultiloggerReadConfResponseData : MultiloggerResponseData, IReadConfResponseData
	{
		[DataMember]
		public byte[] ConfData { get; set; }

		[DataMember]
		public byte[] FwVerArr { get; set; }

		[DataMember]
		public byte[] DeviceInfoData { get; set; }

		[DataMember]
		public DateTime DtDevice { get; set; }

		[DataMember]
		public DateTime DtCommService { get; set; }

		[DataMember]
		public bool LowVoltageDetect { get; set; }

		/// <summary>
		/// Replaces DeviceInfoData, so a second call overwrites the first.
		/// </summary>
		public void JoinDeviceInfoData(byte[] deviceInfoData)
		{
			DeviceInfoData = deviceInfoData;
		}
	}

	[DataContract]
	public class MultiloggerReadDataMemoryResponseData : MultiloggerResponseData, IRecordsResponseData
	{
		/// <summary>
		/// Both arguments are required. The configuration is kept beside the raw records and
		/// offered to IRecordsResponseData users through ReadConfData.
		/// </summary>
		public MultiloggerReadDataMemoryResponseData(byte[] data, MultiloggerReadConfResponseData readConfData)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			if (readConfData == null)
				throw new ArgumentNullException("readConfData");
			Data = data;
			ReadConf = readConfData;
		}

		[DataMember]
		public byte[] Data { get; private set; }

		[DataMember]
		public MultiloggerReadConfResponseData ReadConf { get; private set; }

		/// <summary>
		/// As an explicit implementation, this view of ReadConf is reachable only through the
		/// interface.
		/// </summary>
		IReadConfResponseData IRecordsResponseData.ReadConfData { get { return ReadConf; } }
	}

	[DataContract]
	public class MultiloggerReadCurrentDevStatesResponseData : MultiloggerResponseData
	{
		public MultiloggerReadCurrentDevStatesResponseData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			Data = data;
		}

		[DataMember]
		public byte[] Data { get; private set; }

		/// <summary>
		/// Filled with the ping of the operation's start of communication
		/// </summary>
		[DataMember]
		public MultiloggerPingResponseData PingResponseData { get; set; }

		/// <summary>
		/// Little-endian, so bytes 0x34, 0x12 give 0x1234.
		/// </summary>
		public ushort AState { get { return (ushort)(Data[0] | (Data[1] << 8)); } }
		/// <summary>
		/// Each read returns a new two-byte array, so changing it leaves Data unchanged.
		/// </summary>
		public byte[] Alarm1 { get { return new[] { Data[2], Data[3] }; } }
		public byte[] Alarm2 { get { return new[] { Data[4], Data[5] }; } }
		public byte SetupAct { get { return Data[6]; } }

		// Not known in the states answer: taken from the info bytes of the ping (036 CodecMultilogger's offsets)
		public byte NConf { get { return PingResponseData.NConf; } }
		/// <summary>
		/// These read the attached ping. With PingResponseData null they throw
		/// NullReferenceException.
		/// </summary>
		public byte BattProc { get { return PingResponseData.Data[10]; } }
		/// <summary>
		/// Copies ping bytes 11–14; ATime below copies bytes 18–21.
		/// </summary>
		public byte[] IntTemp { get { return PingResponseData.Data.Skip(11).Take(4).ToArray(); } }
		public byte RamOccP { get { return PingResponseData.Data[17]; } }
		public byte[] ATime { get { return PingResponseData.Data.Skip(18).Take(4).ToArray(); } }
	}

	[DataContract]
	public class MultiloggerReadCurrentMeasuredDataResponseData : MultiloggerResponseData
	{
		public MultiloggerReadCurrentMeasuredDataResponseData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			this.data = data;
		}

		[DataMember]
		public byte[] data;
	}

	[DataContract]
	public class MultiloggerKeepEditConfFromPcModeResponseData : OpChainAncestorResponseData
	{
		[DataMember]
		public byte NConf { get; set; }

		[DataMember]
		public MultiloggerReadConfResponseData readConfResponseData { get; set; }  // null when the configuration was not read
	}

	[DataContract]
	public class MultiloggerWriteConfResponseData : MultiloggerResponseData
	{
		public MultiloggerWriteConfResponseData(MultiloggerReadDataMemoryResponseData readDataMemoryResponseData)
		{
			ReadDataMemoryResponseData = readDataMemoryResponseData;
		}

		/// <summary>
		/// The measured data read before the write; null when not requested
		/// </summary>
		[DataMember]
		public MultiloggerReadDataMemoryResponseData ReadDataMemoryResponseData { get; private set; }
	}
}
