/*
 * Packet classes for the MSP bootloader protocol: an abstract common base with request and
 * response forms. The request packet carries SendData, which MspBootloaderPacketBuilder places
 * into RawPacket. The response packet adds nothing and is filled by the protocol's receive code.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.MspBootloaderProtocol
{
    public abstract class MspBootloaderPacket : Packet
    {
    }

    public class MspBootloaderRequestPacket : MspBootloaderPacket
    {
        public byte[] SendData { get; set; }

        public override string ToDebugString()
        {
            StringBuilder sb = new StringBuilder(base.ToDebugString()).AppendLine();
            // SendData is shown as dash-separated hex, or as NULL when unset.
            sb.AppendLine(String.Format("SendData: {0}", SendData != null ? BitConverter.ToString(SendData) : "NULL"));
            return sb.ToString();
        }
    }

    public class MspBootloaderResponsePacket : MspBootloaderPacket
    {
        public override string ToDebugString()
        {
            return base.ToDebugString();
        }
    }
}
