/*
 * MS6-55 protocol that uses BeltevoProtocol unchanged, passing the communication channel and
 * configuration straight to the base constructor without overriding anything.
 */
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.Exceptions;
using Melvitia.StringUtils;
using Melvitia.Types;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MS6_55Protocol
{
	public class MS6_55Protocol : BeltevoProtocol
	{
		#region constructors
		public MS6_55Protocol(Communication communication, ProtocolConfigration timeouts) : base(communication, timeouts)
		{
		}
		#endregion
	}
}
