using System;
using System.Text;
using System.Runtime.Serialization;

using ConvertUtils = EvdaVan.ConvertUtils;
using Melvitia.StringUtils;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommService.Common.OperationThreads.Multilogger
{
	/// <summary>
	/// The Multilogger's answer to the start of communication (ping, 56 bytes): the first bytes of
	/// the info block, the serial number in BCD at 32 and the device description at 36.
	/// </summary>
	[DataContract]
	public class MultiloggerPingResponseData : MultiloggerResponseData, IPingResponseData
	{
		public const int DATA_LENGTH = 56;

		public MultiloggerPingResponseData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");

			if (data.Length != DATA_LENGTH)
				throw new ArgumentOutOfRangeException("data", string.Format("Invalid data length. Expected {0}, got {1}.", DATA_LENGTH, data.Length));

			Data = data;
		}

		#region DataMembers

		[DataMember]
		public byte[] Data { get; private set; }

		#endregion

		public ArraySegment<byte> FW { get { return new ArraySegment<byte>(Data, 0, 2); } }
		/// <summary>Customer ID: the last byte of the extended firmware (assumed; 0 standard, 255 not set).</summary>
		public byte CustID { get { return Data[5]; } }
		public byte NConf { get { return Data[7]; } }
		public byte SetupAct { get { return Data[8]; } }
		public ushort AState { get { return (ushort)(Data[15] | (Data[16] << 8)); } }
		public int SerialNumber { get { return ConvertUtils.Numerics.BcdSnToInt(Data, 32); } }
		public string DeviceDescription
		{
			get
			{
				int end = DATA_LENGTH;
				while (end > 36 && (Data[end - 1] == 0 || Data[end - 1] == 0xFF))   // ASCII decodes an erased 0xFF byte to '?'
					end--;
				return Encoding.ASCII.GetString(Data, 36, end - 36).
					TrimEnd();
			}
		}

		public SetupActEnum WhatSetupActSays
		{
			get { return SetupActHelper.WhatSetupActSays(SetupAct); }
		}

		public static Melvitia.Exceptions.DevCommErrorEnum SetupActEnumToOperationErrorEnum(SetupActEnum value)
		{
			return SetupActHelper.SetupActEnumToOperationErrorEnum(value);
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();

			stringBuilder.AppendLine(StringHelper.DbgFmtEx(SerialNumber, "SerialNumber"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(DeviceDescription, "DeviceDescription"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(NConf, "NConf"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(SetupAct, "SetupAct"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(AState, "AState"));

			return stringBuilder.ToString();
		}
	}

	/// <summary>
	/// The RTC registers read from the device (16 bytes, BCD, in the order of ReadRtcDataPosConsts)
	/// </summary>
	[DataContract]
	public class MultiloggerReadFromRtcResponseData : MultiloggerResponseData
	{
		public MultiloggerReadFromRtcResponseData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			Data = data;
			DtCommService = DateTime.Now;
		}

		[DataMember]
		public byte[] Data { get; private set; }

		[DataMember]
		public DateTime DtCommService { get; private set; }

		public DateTime DtDevice
		{
			get
			{
				return new DateTime(2000 + ConvertUtils.Numerics.BcdToInt(Data[8]), ConvertUtils.Numerics.BcdToInt((byte)(Data[7] & 0x1F)),
					ConvertUtils.Numerics.BcdToInt((byte)(Data[5] & 0x3F)), ConvertUtils.Numerics.BcdToInt((byte)(Data[4] & 0x3F)),
					ConvertUtils.Numerics.BcdToInt((byte)(Data[3] & 0x7F)), ConvertUtils.Numerics.BcdToInt((byte)(Data[2] & 0x7F)));
			}
		}
	}
}
