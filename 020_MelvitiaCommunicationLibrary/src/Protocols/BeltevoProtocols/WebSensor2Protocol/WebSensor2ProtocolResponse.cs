/*
 * WebSensor2 response that remembers the request's sub-address and allows a repeat after a device
 * error only for code 130. Its error reply has five data bytes: command code 0x00, with data made
 * of one error code followed by four extra bytes.
 */
using System;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using EvdaVan.ConvertUtils;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.WebSensor2Protocol
{
    public class WebSensor2ProtocolResponse : BeltevoProtocolWithPNResponse
    {
        public WebSensor2ProtocolResponse(byte[] requestSubAddress)
        {
            this.ErrorResponseRepeatForResponseCodes = new byte[] { 130 };
            this.RequestSubAddress = requestSubAddress;
        }
        public byte[] RequestSubAddress { get; set; }

        #region Public Controls

        #region Error
        public override bool IsError
        {
            get
            {
                return this.PacketWithPN.CommandCode == 0x00 && this.PacketWithPN.Data.Length == 5;
            }
        }

        public ValueTuple<byte, string> ErrorExt
        {
            get
            {
                if (!this.IsError)
                {
                    throw new ArgumentException(StringHelper.ExcDbgMsg("Accepts only error response as parameter response", "ErrorExt"));
                }
                // Item1 is Data[0], the error code; Item2 is Hexa.ByteArrayToString applied to
                // Data[1] through Data[4].
                return new ValueTuple<byte, string>(this.PacketWithPN.Data[0], Hexa.ByteArrayToString(this.PacketWithPN.Data, 1, 4));
            }
        }
        #endregion // Error
        #endregion // Public Controls
    }
}
