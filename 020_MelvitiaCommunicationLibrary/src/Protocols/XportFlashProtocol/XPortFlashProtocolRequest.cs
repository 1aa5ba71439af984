/*
 * Wraps one flash request: the constructor fills a new XPortFlashRequestPacket from its arguments,
 * and that packet is what the protocol builds and sends, and later copies job and area from.
 */
using System;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.XportFlashProtocol
{
    public class XPortFlashProtocolRequest : Request
    {

        public XPortFlashProtocolRequest(Job job, AreaEnum area, byte[] data, VersionEnum version, bool resetAfterWriteRequested)
        {
            this.Packet = new XPortFlashRequestPacket() { Job = job, Area = area, Data = data, Version = version, ResetAfterWriteRequested = resetAfterWriteRequested };
        }

        public XPortFlashRequestPacket Packet
        {
            get;
            private set;
        }


        public override string ToDebugString()
        {
            var sb = new System.Text.StringBuilder("Packet:").AppendLine();
            // The packet's debug text is indented under a "Packet:" heading.
            this.Packet.ToDebugString().AppendWithIndent(sb);

            return sb.ToString();
        }
    }
}
