/*
 * Current measured data of a ULogger and its decoding for the online display (027 ULoggerViewModel).
 * No file gives the device's answer, so the layout is the one the display reads, assumed as follows:
 * - ATime and ClrTimes/MinTimes/MaxTimes[i] are 4 byte device times (DateTimeUtils.BytesToDateTime);
 * - Values/MinValues/MaxValues[i] are 4 byte device floats (FloatAndState), index i = channel i + 1,
 *   for the CHANNELS_COUNT measured channels; a basic-variant answer (IsBasicVariantOnly) carries no
 *   min/max values (null arrays) and its min/max times are not read;
 * - Alarm1/Alarm2 hold one bit per measured channel, bit 0 = channel 1 (as the ULogger record
 *   header's alarm bytes); AState is the device's status word.
 * Channels CHANNELS_COUNT + 1 .. COMPUTED_CHANNEL_LAST are the display's computed quantities; their
 * values are set by the display, the device's answer holds none.
 */
using System;
using System.Runtime.Serialization;

using Melvitia.Types;

namespace Melvitia.CommService.Common.OperationThreads.ULogger
{
	[DataContract]
	public class ULoggerReadCurrentMeasuredDataResponseData : ULoggerResponseData, IReadCurrentMeasuredResponseData
	{
		[DataMember]
		public byte[] ATime { get; set; }

		[DataMember]
		public ushort AState { get; set; }

		[DataMember]
		public byte BattP { get; set; }

		[DataMember]
		public byte MemOccP { get; set; }

		[DataMember]
		public byte Alarm1 { get; set; }

		[DataMember]
		public byte Alarm2 { get; set; }

		[DataMember]
		public byte[][] Values { get; set; }

		[DataMember]
		public byte[][] MinValues { get; set; }

		[DataMember]
		public byte[][] MaxValues { get; set; }

		[DataMember]
		public byte[][] ClrTimes { get; set; }

		[DataMember]
		public byte[][] MinTimes { get; set; }

		[DataMember]
		public byte[][] MaxTimes { get; set; }

		[DataMember]
		public bool IsBasicVariantOnly { get; set; }
	}

	public class ULoggerCurrentMeasuredDataDecoded : DeviceCurrentMeasuredDataDecoded
	{
		public const int CHANNELS_COUNT = 8;
		public const int COMPUTED_CHANNEL_LAST = 13;

		/// <summary>The measured channels 1..8 and the computed ones 9..13, with no value yet.</summary>
		public ULoggerCurrentMeasuredDataDecoded()
		{
			for (int i = 1; i <= COMPUTED_CHANNEL_LAST; i++)
			{
				Channels.Add(new ULoggerChannelCurrentMeasuredDataDecoded(i));
			}
		}

		/// <summary>Puts a response, read at PC time valuePCTime, into the measured channels.</summary>
		public void ComputeValues(ULoggerReadCurrentMeasuredDataResponseData data, DateTime valuePCTime)
		{
			for (int i = 0; i < CHANNELS_COUNT; i++)
			{
				ULoggerChannelCurrentMeasuredDataDecoded channel = (ULoggerChannelCurrentMeasuredDataDecoded)GetChannelByNumber(i + 1);
				channel.Actual = new FloatAndState(data.Values[i], 0);
				channel.Min = data.MinValues == null ? null : new FloatAndState(data.MinValues[i], 0);
				channel.Max = data.MaxValues == null ? null : new FloatAndState(data.MaxValues[i], 0);
				channel.Alarm1 = (data.Alarm1 & (1 << i)) != 0;
				channel.Alarm2 = (data.Alarm2 & (1 << i)) != 0;
				channel.ValueTime = valuePCTime;
				channel.ValuePCTime = valuePCTime;
			}
		}
	}

	public class ULoggerChannelCurrentMeasuredDataDecoded : TwoAlarmsChannelCurrentMeasuredDataDecoded
	{
		public ULoggerChannelCurrentMeasuredDataDecoded(int aNumber) : base(aNumber)
		{
		}
	}
}
