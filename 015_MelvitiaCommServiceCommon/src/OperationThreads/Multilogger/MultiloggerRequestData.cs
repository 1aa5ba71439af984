/*
 * Holds request data for Multilogger operations, sent over WCF as data contracts. Each type
 * carries the parameters of one operation. Where a type overrides Verify, Verify checks those
 * parameters and throws ArgumentNullException or ArgumentOutOfRangeException when a required part
 * is missing or too short. The known types listed on the base let the serializer carry these
 * objects where that base type is declared.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
	[DataContract]
	[KnownType(typeof(MultiloggerReadConfRequestData))]
	[KnownType(typeof(MultiloggerWriteToRtcRequestData))]
	[KnownType(typeof(MultiloggerKeepEditConfFromPcModeRequestData))]
	[KnownType(typeof(MultiloggerWriteConfRequestData))]
	[KnownType(typeof(MultiloggerDeactAlarmsRequestData))]
	[KnownType(typeof(MultiloggerClearCounterAndMinMaxValuesRequestData))]
	public class MultiloggerRequestData : OpRequestData, IMultiloggerStartCommCheckSkip
	{
	}

	[DataContract]
	public class MultiloggerReadConfRequestData : MultiloggerRequestData
	{
		/// <summary>
		/// The configuration pages (256 bytes each) to read
		/// </summary>
		[DataMember]
		public BitArray PagesMask { get; set; }

		[DataMember]
		public bool ReadDeviceInfoData { get; set; }

		[DataMember]
		public bool ReadDevicePcTime { get; set; }

		/// <summary>
		/// Only checks that the mask exists, so a mask with no bits set passes.
		/// </summary>
		public override void Verify()
		{
			if (PagesMask == null)
				throw new ArgumentNullException("PagesMask");
		}
	}

	[DataContract]
	public class MultiloggerWriteToRtcRequestData : MultiloggerRequestData
	{
		/// <summary>
		/// The time to write to the device, valid at DtCommService of the service's clock
		/// </summary>
		[DataMember]
		public DateTime DtDevice { get; set; }

		[DataMember]
		public DateTime DtCommService { get; set; }
	}

	[DataContract]
	public class MultiloggerKeepEditConfFromPcModeRequestData : MultiloggerRequestData
	{
		[DataMember]
		public byte NConf { get; set; }

		[DataMember]
		public bool ReadConfNoMatterNConfEquals { get; set; }  // only used when reading configuration automatically

		[DataMember]
		public MultiloggerReadConfRequestData readConfRequestData { get; set; }

		/// <summary>
		/// Checks the inherited rules first. It then requires the nested read-configuration request
		/// and verifies that too, so a null PagesMask inside it also fails here.
		/// </summary>
		public override void Verify()
		{
			base.Verify();
			if (readConfRequestData == null)
				throw new ArgumentNullException("readConfRequestData");
			readConfRequestData.Verify();
		}
	}

	[DataContract]
	public class MultiloggerWriteConfRequestData : OpChainSuccessorRequestData
	{
		[DataMember]
		public BitArray PagesMask { get; set; }

		[DataMember]
		public byte[] ConfData { get; set; }

		[DataMember]
		public bool ReadMeasuredDataRequested { get; set; }

		[DataMember]
		public bool WriteToRTCRequested { get; set; }

		[DataMember]
		public MultiloggerWriteToRtcRequestData WriteToRtcData { get; set; }

		[DataMember]
		public bool DeleteMeasuredDataRequested { get; set; }

		public override void Verify()
		{
			if (PagesMask == null)
				throw new ArgumentNullException("PagesMask");
			// PagesMask.Length counts every bit, set or not. So a 4-bit mask needs ConfData of at
			// least 4 × 256 = 1024 bytes; a longer array passes.
			if (ConfData == null || ConfData.Length < PagesMask.Length * 256)
				throw new ArgumentOutOfRangeException("ConfData");
			// RTC data is required only when an RTC write is requested; otherwise a null
			// WriteToRtcData passes.
			if (WriteToRTCRequested && WriteToRtcData == null)
				throw new ArgumentNullException("WriteToRtcData");
		}
	}

	[DataContract]
	public class MultiloggerDeactAlarmsRequestData : MultiloggerRequestData
	{
		[DataMember]
		public DeactAlarmSwitchEnum Switch { get; set; }

		[DataMember]
		public uint Pin { get; set; }
	}

	[DataContract]
	public class MultiloggerClearCounterAndMinMaxValuesRequestData : MultiloggerRequestData
	{
		[DataMember]
		public ClearCounterAndMinMaxSwitchEnum Switch { get; set; }

		/// <summary>
		/// One bit per channel (16)
		/// </summary>
		[DataMember]
		public BitArray ClearMinMaxChannelsMask { get; set; }
	}
}
