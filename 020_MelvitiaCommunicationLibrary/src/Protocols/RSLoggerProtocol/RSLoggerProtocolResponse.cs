/*
 * Holds one logger reply plus the request's command code and third byte, which AfterSendHandler
 * sets so that InternalReceive can check the reply and size its data.
 */
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol
{
    public class RSLoggerProtocolResponse : Response
    {
        public RSLoggerProtocolResponse()
        {
            this.Packet = new RSLoggerResponsePacket();
            // Device error statuses are checked, and a device error is repeated only for response
            // code 2; an unexpected reply may also be repeated.
            this.PerformErrorResponseCheck = true;
            this.RepeatAttemptIfErrorResponseDetected = true;
            this.ErrorResponseRepeatForResponseCodes = new byte[] { 2 };
            this.RepeatAttemptIfUnexpectedResponseDetected = true;
        }

        public RSLoggerResponsePacket Packet
        {
            get;
            private set;
        }

        public byte RequestCommandCode
        {
            get;
            set;
        }

        public byte RequestByte3
        {
            get;
            set;
        }

        public override string ToDebugString()
        {
            var sb = new System.Text.StringBuilder(base.ToDebugString());

            sb.AppendLine("Packet:").AppendLine();
            this.Packet.ToDebugString().AppendWithIndent(sb);

            return sb.ToString();
        }
    }
}
