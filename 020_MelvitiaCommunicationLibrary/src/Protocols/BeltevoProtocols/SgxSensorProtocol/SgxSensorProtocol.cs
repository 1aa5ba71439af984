/*
 * SGX sensor variant of the numbered Beltevo protocol. Packets go through SgxSensorPacketBuilder,
 * which allows at most 64 request data bytes, and only replies from sender 10 are accepted.
 */
using System;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Types;
using Melvitia.Exceptions;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.SgxSensorProtocol
{
    public class SgxSensorProtocol : BeltevoProtocolWithPN
    {
        public SgxSensorProtocol(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
                
        {
            this.packetBuilder = new SgxSensorPacketBuilder();
        }

        /// <summary>
        /// Same checks as the base method, but a device error reply is reported with
        /// DevType.SgxSensorMst rather than the DevType.SgxSensor that DevTypeForDevErrorResponse
        /// returns.
        /// </summary>
        public override void CheckDeviceResponsedError(Response response)
        {
            if (!response.PerformErrorResponseCheck)
            {
                return;
            }
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("BeltevoProtocolWithPN.CheckIfResponseIsError parameter response must be of type BeltevoProtocolWithPNResponse.");
            }
            BeltevoProtocolWithPNResponse pnResponse = (BeltevoProtocolWithPNResponse)response;
            if (pnResponse.IsError)
            {
                // error response
                throw DevCommException.CreateErrorResponse(pnResponse.Error, DevType.SgxSensorMst);
            }
        }

        protected override int GetSender()
        {
            return 10;
        }

        public override DevType DevTypeForDevErrorResponse
        {
            get
            {
                return DevType.SgxSensor;
            }
        }
    }
}
