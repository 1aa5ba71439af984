/*
 * Beltevo packet with an extra one-byte packet number, which the numbered packet builder stores in
 * header byte 1. InternalSend sets the number before building, and ParsePacket fills it from
 * received frames. ToString prints the header fields and shows the data as hex, as "empty" or as
 * "null"; ToDebugString appends the number to the base debug text.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public class BeltevoProtocolWithPNPacket : BeltevoProtocolPacket
    {
        public byte PacketNumber { get; set; }

        public BeltevoProtocolWithPNPacket(byte sender, byte commandCode, byte[] subAddress, byte[] data)
            : base(sender, commandCode, subAddress, data)
        {
        }

        public BeltevoProtocolWithPNPacket()
        {
        }

        public override string ToString()
        {
            return string.Format(
                "ExpectedPacketLength: {0}\nSender: {1}\nPacketNumber: {2}\nCommandCode:{3}\nSubAddress: {4}\nData:{5}\n",
                this.ExpectedPacketLength,
                this.Sender,
                this.PacketNumber,
                this.CommandCode,
                BitConverter.ToString(this.SubAddress),
                this.Data != null ? this.Data.Length > 0 ? BitConverter.ToString(this.Data) : "empty" : "null"
                );
        }


        public override string ToDebugString()
        {
            StringBuilder result = new StringBuilder(base.ToDebugString());
            result.AppendLine(string.Format("PacketNumber: {0}", PacketNumber));
            return result.ToString();
        }
    }
}
