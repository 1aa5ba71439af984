/*
 * Abstract base for Beltevo responses, mirroring the request base: subclasses assign the protected
 * packet, which Packet exposes read-only, and ToDebugString needs it set because it calls into the
 * packet.
 */
using System.Text;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocolResponse : Response
    {
        protected BeltevoProtocolPacket packet;

        public BeltevoProtocolResponse()
            : base()
        {
            
        }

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
