/*
 * LoRa sensor protocol on top of BeltevoProtocolWithPN. The constructor replaces the packet
 * builder with LoraSensorPacketBuilder, so requests get its 64-byte data limit. After a reply
 * arrives, CheckDeviceResponsedError turns a device error response into a DevCommException that
 * names the device type as Multilogger. It skips this when the response has error checking turned
 * off.
 */
using System;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.LoraSensorProtocol
{
	/// <summary>
	///  Protokol vycitacu/konfigurovacu pristroju rady BeltevoProtocols L
	/// </summary>
	public class LoraSensorProtocol : BeltevoProtocolWithPN
	{
		#region constructors
		public LoraSensorProtocol(Communication communication, ProtocolConfigration configuration) : base(communication, configuration)
		{			
			packetBuilder = new LoraSensorPacketBuilder();
		}
		#endregion

        public override void CheckDeviceResponsedError(Response response)
        {
            // A response with PerformErrorResponseCheck false passes without inspection, whatever
            // its content.
            if (!response.PerformErrorResponseCheck)
            {
                return;
            }
            // The type test runs only after that early return, so an unchecked response of another
            // type is not rejected.
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("BeltevoProtocolWithPN.CheckIfResponseIsError parameter response must be of type BeltevoProtocolWithPNResponse.");
            }
            BeltevoProtocolWithPNResponse beltevoProtocolWithPNResponse = (BeltevoProtocolWithPNResponse)response;
            if (beltevoProtocolWithPNResponse.IsError)
            {
                // The device's error code and DevTypeForDevErrorResponse go into the exception.
                throw DevCommException.CreateErrorResponse(beltevoProtocolWithPNResponse.Error, DevTypeForDevErrorResponse);
            }
        }

		protected override int GetSender()
		{
			// Always 12; nothing in configuration changes it.
			return 12;
		}

        public override DevType DevTypeForDevErrorResponse => DevType.Multilogger;
    }
}
