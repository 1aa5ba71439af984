/*
 * Defines the logger packet shapes: a request with a command code and three argument bytes, and a
 * reply with a command code, a status and optional data.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol
{
    public abstract class RSLoggerPacket : Packet
    {
        protected RSLoggerPacket()
        {
           
        }
    }

    public class RSLoggerRequestPacket : RSLoggerPacket
    {

        /// <summary>
        /// CommandCode and Byte1 to Byte3 become the first four RawPacket bytes, in this order,
        /// ahead of the checksum.
        /// </summary>
        public byte CommandCode { get; set; }
        public byte Byte1 { get; set; }
        public byte Byte2 { get; set; }
        public byte Byte3 { get; set; }

        public override string ToDebugString()
        {
            var result = new StringBuilder(base.ToDebugString()).AppendLine();
            result.AppendLine(String.Format("CommandCode: {0}", this.CommandCode));
            result.AppendLine(String.Format("Byte1: {0}", this.Byte1));
            result.AppendLine(String.Format("Byte2: {0}", this.Byte2));
            result.AppendLine(String.Format("Byte3: {0}", this.Byte3));
            return result.ToString();
        }

    }

    public class RSLoggerResponsePacket : RSLoggerPacket
    {

        public byte CommandCode { get; set; }
        /// <summary>
        /// After an error reply or an erase, this holds the last status read.
        /// </summary>
        public byte Status { get; set; }

        /// <summary>
        /// Stays null unless the command's reply carries data, and it also feeds the reply
        /// checksum.
        /// </summary>
        public byte[] Data { get; set; }

        public override string ToDebugString()
        {
            var result = new StringBuilder(base.ToDebugString());
            result.AppendLine(String.Format("CommandCode: {0}", this.CommandCode));
            result.AppendLine(String.Format("Status: {0}", this.Status));
            result.AppendLine(String.Format("Data: {0}", this.Data != null ? BitConverter.ToString(this.Data) : "NULL")).ToString();
            return result.ToString();
        }
    }

    
}
