/*
 * LoRa sensor response with the same setup as the Multilogger one: base
 * BeltevoProtocolWithPNResponse behaviour with ErrorResponseRepeatForResponseCodes set to 0x8a and
 * 0x82.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.LoraSensorProtocol
{
	public class LoraSensorProtocolResponse : BeltevoProtocolWithPNResponse
	{
		public LoraSensorProtocolResponse() : base()
		{
			ErrorResponseRepeatForResponseCodes = new byte[] { 0x8a, 0x82 };
		}
	}
}
