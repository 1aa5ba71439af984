/*
 * Holds an XPort flash reply together with the job and area of the request it answers;
 * AfterSendHandler sets these and InternalReceive reads them to shape the reply.
 */
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.XportFlashProtocol
{
    public class XPortFlashProtocolResponse : Response
    {
        public XPortFlashProtocolResponse()
        {
            this.Packet = new XPortFlashResponsePacket();
            // Error-response checking and both kinds of repeat are switched off, and the
            // repeat-code list is left null rather than empty.
            this.PerformErrorResponseCheck = false;
            this.RepeatAttemptIfErrorResponseDetected = false;
            this.ErrorResponseRepeatForResponseCodes = null;
            this.RepeatAttemptIfUnexpectedResponseDetected = false;
        }

        public XPortFlashResponsePacket Packet
        {
            get;
            private set;
        }

        public Job RequestJob
        {
            get;
            set;
        }

        public AreaEnum RequestArea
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
