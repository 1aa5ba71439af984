/*
 * WebSensor2 variant of the numbered Beltevo protocol, using WebSensor2PacketBuilder (up to 256
 * request data bytes) and accepting replies from sender 14. Its responses are
 * WebSensor2ProtocolResponse objects. Their error replies carry an error code plus four extra
 * bytes, and their sub-address may echo the request's own sub-address instead of the expected one.
 * The two check overrides here handle both cases.
 */
using System;
using System.Linq;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;
using Melvitia.Types;
using EvdaVan.ConvertUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.WebSensor2Protocol
{
    public class WebSensor2Protocol : BeltevoProtocolWithPN
    {
        public WebSensor2Protocol(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
                
        {
            this.packetBuilder = new WebSensor2PacketBuilder();
        }

        protected override int GetSender()
        {
            return 14;
        }

        public override DevType DevTypeForDevErrorResponse
        {
            get
            {
                return DevType.WebSensor2;
            }
        }

        /// <summary>
        /// Needs a WebSensor2ProtocolResponse. An error reply becomes a DevCommException with the
        /// error byte and the WebSensor2 device type, plus a related exception whose text holds the
        /// four extra bytes, so callers see both.
        /// </summary>
        public override void CheckDeviceResponsedError(Response response)
        {
            if (!response.PerformErrorResponseCheck)
            {
                return;
            }
            if (!(response is WebSensor2ProtocolResponse))
            {
                throw new ArgumentException("WebSensor2Protocol.CheckDeviceResponsedError parameter response must be of type WebSensor2ProtocolResponse.");
            }

            WebSensor2ProtocolResponse WebSensor2Response = (WebSensor2ProtocolResponse)response;
            if (WebSensor2Response.IsError)
            {
                // error response
                var exInfo = WebSensor2Response.ErrorExt;
                var ex = DevCommException.CreateErrorResponse(exInfo.Item1, this.DevTypeForDevErrorResponse);
                ex.AddRelatedException(DevCommException.Create("ErrExt four bytes: " + exInfo.Item2));
                throw ex;
            }
        }

        /// <summary>
        /// Same rules as the base check, except that the reply sub-address may match either
        /// ExpectedSubAddress or the RequestSubAddress given when the response was created. Error
        /// replies, recognised by their five-byte error form, return without further checks.
        /// </summary>
        public override void CheckIfResponseExpected(Response response)
        {
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("BeltevoProtocolWithPN.CheckIfResponseExpected parameter response must be of type BeltevoProtocolWithPNResponse.");
            }
            if (((BeltevoProtocolWithPNResponse)(response)).IsError)
            {
                // error response
                return;
            }

            // Set to true when the reply matches; UnexpectedResponse is thrown if it stays false.
            bool wrongResponse = false;


                //t.k. komunikace s receiverem sás je převážně prvním zde implementovaným protokolem ,u kterého dochází k odpovědi s jinou SubAddress, než kterou nám lib čeká (traffiCount), 
                //dodělána testovací metoda WebSensor2Protocol, která tento požadavek splňuje, tedy porovnávání zda příchozí response subAddress se rovná requestSubAddress.

                WebSensor2ProtocolResponse WebSensor2ProtocolResponse = (WebSensor2ProtocolResponse)response;
                // The command code must match first; a matching sub-address alone is not enough.
                if (WebSensor2ProtocolResponse.PacketWithPN.CommandCode == WebSensor2ProtocolResponse.ExpectedCmdCode)
                {
                    if ((WebSensor2ProtocolResponse.PacketWithPN.SubAddress.SequenceEqual(WebSensor2ProtocolResponse.ExpectedSubAddress)) ||
                        (WebSensor2ProtocolResponse.PacketWithPN.SubAddress.SequenceEqual(WebSensor2ProtocolResponse.RequestSubAddress))
                        )
                    {
                        // The data length must equal ExpectedDataLength or one of
                        // AlternativeExpectedDataLengths. With expected 2 and alternatives {4, 6},
                        // a 6-byte reply matches and a 5-byte reply is rejected.
                        if (WebSensor2ProtocolResponse.PacketWithPN.Data.Length == WebSensor2ProtocolResponse.ExpectedDataLength)
                        {
                            wrongResponse = true;
                        }
                        else if (WebSensor2ProtocolResponse.AlternativeExpectedDataLengths != null)
                        {
                            int i = 0;
                            while (i < WebSensor2ProtocolResponse.AlternativeExpectedDataLengths.Length && !wrongResponse)
                            {
                                if (WebSensor2ProtocolResponse.PacketWithPN.Data.Length == WebSensor2ProtocolResponse.AlternativeExpectedDataLengths[i])
                                {
                                    wrongResponse = true;
                                }
                                i++;
                            }
                        }
                    }
                  
                }
         
            if (wrongResponse == false)
            {
                throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
            }
        }
    }
}
