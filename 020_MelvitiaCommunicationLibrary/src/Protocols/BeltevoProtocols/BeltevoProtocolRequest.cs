/*
 * Abstract base for Beltevo requests: subclasses set the protected packet field, which Packet
 * exposes read-only and ToDebugString prints, so the field must be set before debug output is
 * requested.
 */
using System.Text;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocolRequest : Request
    {
        protected BeltevoProtocolPacket packet;
        public BeltevoProtocolPacket Packet
        {
            get
            {
                return this.packet;
            }
        }

        public override string ToDebugString()
        {
            var sb = new StringBuilder("Packet:").AppendLine();
            this.packet.ToDebugString().AppendWithIndent(sb);

            return sb.ToString();
        }
    }
}
