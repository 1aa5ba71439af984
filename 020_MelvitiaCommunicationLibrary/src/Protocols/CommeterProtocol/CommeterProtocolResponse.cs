/*
 * Holds the packet that InternalReceive fills and the request command code that AfterSendHandler
 * copies in, which sets the expected response length.
 */
using System;
using System.Text;

using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    public class CommeterProtocolResponse : Response
    {
        public CommeterResponsePacket Packet { get; private set; }
        public byte RequestCommandCode { get; set; }

        public CommeterProtocolResponse()
        {
            Packet = new CommeterResponsePacket();

            // Error-response checking and its repeats are off by default, with an empty code list,
            // while repeating on an unexpected response is on.
            PerformErrorResponseCheck = false;
            RepeatAttemptIfErrorResponseDetected = false;
            ErrorResponseRepeatForResponseCodes = new byte[0];

            RepeatAttemptIfUnexpectedResponseDetected = true;
        }

        public override string ToDebugString()
        {
            var s = new StringBuilder(base.ToDebugString());

            s.AppendLine(String.Format("RequestedCommandCode: {0}", RequestCommandCode));

            s.AppendLine("Packet:").AppendLine();
            StringHelper.AppendWithIndent(Packet.ToDebugString(), s);

            return s.ToString();
        }
    }
}
