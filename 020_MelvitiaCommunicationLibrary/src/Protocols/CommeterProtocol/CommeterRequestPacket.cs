/*
 * Holds plain request fields that the packet builder turns into RawPacket; which of AddrH, AddrL,
 * Register and Data are set depends on the CommeterProtocolRequest constructor used.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    public class CommeterRequestPacket : CommeterPacket
    {
        public byte CommandCode { get; set; }
        public byte AddrH { get; set; }
        public byte AddrL { get; set; }
        public byte Register { get; set; }
        public byte Data { get; set; }

        public CommeterRequestPacket() : base()
        {
        }

        public override string ToDebugString()
        {
            var s = new StringBuilder(base.ToDebugString());
            s.AppendLine();

            // All five fields are printed in decimal, including fields the command leaves at 0.
            s.AppendLine(String.Format("CommandCode: {0}", CommandCode));
            s.AppendLine(String.Format("AddrH: {0}", AddrH));
            s.AppendLine(String.Format("AddrL: {0}", AddrL));
            s.AppendLine(String.Format("Register: {0}", Register));
            s.AppendLine(String.Format("Data: {0}", Data));

            return s.ToString();
        }

    }
}
