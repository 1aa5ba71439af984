/*
 * Holds response fields filled by CommeterProtocol.InternalReceive: the command code, Byte2 (the
 * total length minus 2), and Data, which stays null for responses without data bytes.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    public class CommeterResponsePacket : CommeterPacket
    {
        public byte CommandCode { get; set; }
        public byte Byte2 { get; set; }
        public byte[] Data { get; set; }

        public CommeterResponsePacket() : base()
        {
        }

        public override string ToDebugString()
        {
            var s = new StringBuilder(base.ToDebugString());

            s.AppendLine(String.Format("CommandCode: {0}", CommandCode));
            s.AppendLine(String.Format("Byte2: {0}", Byte2));
            // Data is shown as dash-separated hex pairs, such as 0A-1B, or as NULL when absent.
            s.AppendLine(String.Format("Data: {0}", Data != null ? BitConverter.ToString(Data) : "NULL")).ToString();

            return s.ToString();
        }
    }
}
