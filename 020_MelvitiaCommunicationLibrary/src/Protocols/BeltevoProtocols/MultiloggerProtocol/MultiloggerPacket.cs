/*
 * Adds a one-byte packet number to the shared packet type and includes it in both text forms:
 * ToString builds its own full listing, while ToDebugString extends the base text.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public class MultiloggerPacket : BeltevoProtocolPacket
    {
        public byte PacketNumber { get; set;}

        public MultiloggerPacket(byte sender, byte commandCode, byte[] subAddress, byte[] data)
            : base(sender, commandCode, subAddress, data)
        {
        }

        public MultiloggerPacket() : base()
        {
            
        }

        public override string ToString()
        {
            return string.Format(
            "ExpectedPacketLength: {0}\nSender: {1}\nPacketNumber: {2}\nCommandCode:{3}\nSubAddress: {4}\nData:{5}\n",
          ExpectedPacketLength,
             Sender,
             PacketNumber,
           CommandCode,
              BitConverter.ToString(SubAddress),
            (Data==null) ? "null" :(Data.Length==0)?"empty": BitConverter.ToString(Data) );
        }

        public override string ToDebugString()
        {
            StringBuilder packetData = new StringBuilder(base.ToDebugString());
            // The packet number is added after the base text, so it is the last line.
            packetData.AppendLine(string.Format("PacketNumber: {0}", PacketNumber));
            return packetData.ToString();
        }
    }
}
