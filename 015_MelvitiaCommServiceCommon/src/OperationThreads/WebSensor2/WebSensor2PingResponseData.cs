/*
 * Wraps the fixed 87-byte WebSensor2 ping reply and exposes its fields as views computed over the
 * stored array. Only Data is serialized, so every field is re-derived from the bytes on each read,
 * and ToString lists them for debugging. Layout: byte 0 Scom, 1 Kind, serial number from byte 2,
 * 6–69 description, 70–77 NB, 78–81 FW. The single bytes SwApi, HwId, CustID, NConf and SetupAct
 * sit at 82–86.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

using ConvertUtils = EvdaVan.ConvertUtils;
using Melvitia.StringUtils;

using Melvitia.CommService.Common;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol;

namespace Melvitia.CommService.Common.OperationThreads.WebSensor2
{
	
	/// <summary>
	/// Used to respond to the Ping operation initiated via COM-Service.
	/// </summary>
	[DataContract]
	public class WebSensor2PingResponseData : WebSensor2ResponseData, IPingResponseData
	{
		public WebSensor2PingResponseData(byte[] data)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			
			// The constructor holds the only length check; the data contract serializer fills a
			// received instance without running it.
			if (data.Length != 87)
				throw new ArgumentOutOfRangeException("data", string.Format("Invalid data length. Expected {0}, got {1}.", 87, data.Length));

			Data = data;
		}
		
		#region DataMembers
		
		[DataMember]
		public byte[] Data { get; private set; }	
		
		#endregion

		
		public byte Scom { get { return Data[0]; } }
		public ushort Kind { get { return Data[1]; } }
		public int SerialNumber { get { return ConvertUtils.Numerics.BcdSnToInt(Data, 2); } }
        public string DeviceDescription
        {
            get
            {
                // Trailing NUL, ÿ and U+FFFD characters are cut before whitespace, so padding with
                // 0x00 or 0xFF bytes disappears; UTF-8 decoding turns 0xFF into U+FFFD.
                return Encoding.UTF8.GetString(Data, 6, 64).
                    TrimEnd('\0', 'ÿ', '\uFFFD').
                    TrimEnd();
            }
        }
		/// <summary>
		/// The segments share the Data array rather than copying it.
		/// </summary>
		public ArraySegment<byte> NB { get { return new ArraySegment<byte>(Data, 70, 8); } }
		public ArraySegment<byte> FW { get { return new ArraySegment<byte>(Data, 78, 4); } }
		public byte SwApi { get { return Data[82]; } }
		public byte HwId { get { return Data[83]; } }
		public byte CustID { get { return Data[84]; } }
		public byte NConf { get { return Data[85]; } }
		public byte SetupAct { get { return Data[86]; } }
		
		public SetupActEnum WhatSetupActSays
		{
			// A new parser is created on every read.
			get { return (new Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.WebSensor2Protocol.WebSensor2SetupActParser()).WhatSetupActSays(SetupAct); }
		}

		public bool SecureCommRequested
		{
			// Top bit of Scom: 0x81 gives true, 0x7F gives false.
			get { return ((Scom & 0x80) > 0); }
		}
		
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(Scom, "Scom"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(Kind, "Kind"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(SerialNumber, "SerialNumber"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(DeviceDescription, "DeviceDescription"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(NB, "NB"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(FW, "FW"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(SwApi, "SwApi"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(HwId, "HwId"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(CustID, "CustID"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(NConf, "NConf"));
			stringBuilder.AppendLine(StringHelper.DbgFmtEx(SetupAct, "SetupAct"));
			
			return stringBuilder.ToString();
		}
	}
}
