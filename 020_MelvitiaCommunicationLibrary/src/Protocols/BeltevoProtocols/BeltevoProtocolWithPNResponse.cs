/*
 * Response to a numbered Beltevo request. It holds what the reply must look like (command code,
 * sub-address, data lengths) and the request's packet number, and it detects device error replies.
 * The protocol's receive and check methods read these values, and error detection is virtual so
 * that subclasses can change the error format.
 */
using System;
using System.Linq;
using System.Text;
using Melvitia.StringUtils;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public class BeltevoProtocolWithPNResponse : BeltevoProtocolResponse
    {
        #region Properties
        public byte ExpectedCmdCode { get; set; }
        public byte[] ExpectedSubAddress { get; set; }
        public int ExpectedDataLength { get; set; }

        public int[] AlternativeExpectedDataLengths { get; set; }
        #endregion // Properties

        /// <summary>
        /// Empty packet with protocol class
        /// </summary>
        public BeltevoProtocolWithPNResponse()
        {
            // Starts with an empty numbered packet for the receive path to fill. By default a
            // reply must have command code 0x10, the zero sub-address and 2 data bytes, and both
            // kinds of repeat are enabled.
            this.packet = new BeltevoProtocolWithPNPacket();

            this.ExpectedCmdCode = 0x10;
            this.ExpectedSubAddress = BeltevoProtoConsts.ADDRESS_ZERO;
            this.ExpectedDataLength = 2;
            this.AlternativeExpectedDataLengths = null;
            this.RepeatAttemptIfErrorResponseDetected = true;
            this.RepeatAttemptIfUnexpectedResponseDetected = true;
        }

        #region Public Controls
        public new BeltevoProtocolWithPNPacket PacketWithPN
        {
            get
            {
                return (BeltevoProtocolWithPNPacket)base.Packet;
            }
        }

        public byte RequestPacketNumber { get; set; }

        #region Error
        public virtual bool IsError
        {
            get
            {
                // An error reply has command code 0x00 and exactly one data byte, which is the
                // device error code; command code 0x00 with two data bytes does not count as an
                // error.
                return this.PacketWithPN.CommandCode == 0x00 && this.PacketWithPN.Data.Length == 1; 
            }
        }
        public virtual byte Error
        {
            get
            {
                // Reading Error on a reply that is not an error throws ArgumentException, so check
                // IsError first.
                if (!this.IsError)
                {
                    throw new ArgumentException(StringHelper.ExcDbgMsg("Accepts only error response as parameter response", "Error"));
                }
                return this.PacketWithPN.Data[0];
            }
        }
        #endregion // Error
        #endregion // Public Controls

        public override string ToDebugString()
        {
            StringBuilder result = new StringBuilder(base.ToDebugString());
            result.AppendLine(string.Format("ExpectedCmdCode: {0}", this.ExpectedCmdCode));
            result.AppendLine(string.Format("ExpectedSubAddress: {0}", this.ExpectedSubAddress != null ? BitConverter.ToString(this.ExpectedSubAddress) : "NULL"));
            result.AppendLine(string.Format("ExpectedDataLength: {0}", this.ExpectedDataLength));
            result.AppendLine(string.Format("RequestPacketNumber: {0}", this.RequestPacketNumber));
            StringBuilder sb = new StringBuilder();
            if (this.AlternativeExpectedDataLengths == null)
            {
                sb.Append("NULL");
            }
            else 
            {
                // Joins the alternative lengths with commas, so {4, 6} prints as 4, 6.
                for  (int i = 0; i < this.AlternativeExpectedDataLengths.Length;i++)
                {
                    if (i != 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(this.AlternativeExpectedDataLengths[i]);
                }
            }
            result.AppendLine(string.Format("AlternativeExpectedDataLengths: {0}", sb.ToString()));
            return result.ToString();
        }
    }
}
