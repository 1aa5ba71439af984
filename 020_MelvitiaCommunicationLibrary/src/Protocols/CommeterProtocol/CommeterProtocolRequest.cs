/*
 * Wraps a Commeter request packet, with one constructor for each argument shape: a command only, a
 * command with high and low address bytes, an address plus a data byte, or a register. Fields that
 * a constructor does not set stay 0.
 */
using System.Text;

using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    public class CommeterProtocolRequest : Request
    {
        public CommeterRequestPacket Packet { get; private set; }

        public CommeterProtocolRequest(byte commandCode)
        {
            Packet = new CommeterRequestPacket()
            {
                CommandCode = commandCode
            };
        }

        public CommeterProtocolRequest(byte commandCode, byte addrH, byte addrL) : this(commandCode)
        {
            Packet.AddrH = addrH;
            Packet.AddrL = addrL;
        }

        public CommeterProtocolRequest(byte commandCode, byte addrH, byte addrL, byte data) : this(commandCode)
        {
            Packet.AddrH = addrH;
            Packet.AddrL = addrL;
            Packet.Data = data;
        }

        public CommeterProtocolRequest(byte commandCode, byte register) : this(commandCode)
        {
            Packet.Register = register;
        }

        /// <summary>
        /// The debug text is the heading "Packet:" followed by the packet's own debug text,
        /// indented.
        /// </summary>
        public override string ToDebugString()
        {
            var s = new StringBuilder("Packet:").AppendLine();
            StringHelper.AppendWithIndent(Packet.ToDebugString(), s);

            return s.ToString();
        }
    }
}
