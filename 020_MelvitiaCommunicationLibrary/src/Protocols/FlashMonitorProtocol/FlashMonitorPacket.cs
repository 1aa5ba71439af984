/*
 * Packet classes for the FlashMonitor protocol: an abstract common base with request and response
 * forms. The request packet carries SendData, which FlashMonitorPacketBuilder uses as RawPacket.
 * The response packet only receives bytes from the protocol's receive code.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.FlashMonitorProtocol
{
    public abstract class FlashMonitorPacket : Packet
    {
    }

    public class FlashMonitorRequestPacket : FlashMonitorPacket
    {
        public byte[] SendData { get; set; }

        public override string ToDebugString()
        {
            StringBuilder sb = new StringBuilder(base.ToDebugString()).AppendLine();
            // SendData appears as dash-separated hex, or NULL when unset.
            sb.AppendLine(String.Format("SendData: {0}", SendData != null ? BitConverter.ToString(SendData) : "NULL"));
            return sb.ToString();
        }
    }

    public class FlashMonitorResponsePacket : FlashMonitorPacket
    {
        public override string ToDebugString()
        {
            return base.ToDebugString();
        }
    }
}
