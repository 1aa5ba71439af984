/*
 * Wraps one logger request: the constructor stores the command code and three argument bytes in a
 * new RSLoggerRequestPacket, which the builder turns into bytes and AfterSendHandler reads from.
 */
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol
{
    public class RSLoggerProtocolRequest : Request
    {

        public RSLoggerProtocolRequest(byte commandCode, byte byte1, byte byte2, byte byte3)
        {
            this.Packet = new RSLoggerRequestPacket() { CommandCode = commandCode, Byte1 = byte1, Byte2 = byte2, Byte3 = byte3 };
        }

        public RSLoggerProtocolRequest(RSLoggerQueryCodeEnum queryCode, RSLoggerDataCodeEnum dataCode, byte byte2, byte byte3)
            : this((byte)queryCode, (byte)dataCode, byte2, byte3)
        {
        }

        public RSLoggerRequestPacket Packet
        {
            get;
            private set;
        }


        public override string ToDebugString()
        {
            var sb = new System.Text.StringBuilder("Packet:").AppendLine();
            this.Packet.ToDebugString().AppendWithIndent(sb);

            return sb.ToString();
        }

    }
}
