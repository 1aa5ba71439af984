using System;
using System.Runtime.Serialization;

using Melvitia.Types;

namespace Melvitia.CommService.Common.OperationThreads.SgxSensor
{
	/// <summary>
	/// Current measured data of an SgxSensor: Data holds, per channel in channel order, its value as
	/// a 4 byte device float and a byte of alarm flags (bit 0 alarm 1, bit 1 alarm 2).
	/// </summary>
	[DataContract]
	public class SgxSensorReadCurrentMeasuredDataResponseData : SgxSensorResponseData, IReadCurrentMeasuredResponseData
	{
		[DataMember]
		public byte[] Data { get; set; }
	}

	public class SgxSensorCurrentMeassuredDataDecoded : DeviceCurrentMeasuredDataDecoded
	{
		public const int CHANNELS_COUNT = 4;
		public const int CHANNEL_DATA_LENGTH = 5;

		/// <summary>The device's channels 1..4 with no value yet.</summary>
		public SgxSensorCurrentMeassuredDataDecoded()
		{
			for (int i = 1; i <= CHANNELS_COUNT; i++)
			{
				Channels.Add(new SgxSensorChannelCurrentMeassuredDataDecoded(i));
			}
		}

		/// <summary>Decodes the channels of a response's Data, read at PC time valuePCTime.</summary>
		public SgxSensorCurrentMeassuredDataDecoded(byte[] data, DateTime valuePCTime)
		{
			for (int i = 0; data != null && (i + 1) * CHANNEL_DATA_LENGTH <= data.Length; i++)
			{
				int offset = i * CHANNEL_DATA_LENGTH;
				byte alarms = data[offset + 4];
				Channels.Add(new SgxSensorChannelCurrentMeassuredDataDecoded(i + 1)
				{
					Actual = new FloatAndState(data, offset),
					Alarm1 = (alarms & 0x01) != 0,
					Alarm2 = (alarms & 0x02) != 0,
					ValuePCTime = valuePCTime,
					ValueTime = valuePCTime
				});
			}
		}
	}

	public class SgxSensorChannelCurrentMeassuredDataDecoded : TwoAlarmsChannelCurrentMeasuredDataDecoded
	{
		public SgxSensorChannelCurrentMeassuredDataDecoded(int aNumber) : base(aNumber)
		{
		}
	}
}
