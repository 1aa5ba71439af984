/*
 * Base for protocol packets: holds the raw bytes and prints them as dash-separated hex, or NULL
 * when none are set.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols
{
    public abstract class Packet : IDebugStringClass
    {
        public byte[] RawPacket
        {
            get;
            set;
        }

        public virtual string ToDebugString()
        {
            return new StringBuilder("RawPacket: ").AppendLine(RawPacket != null ? BitConverter.ToString(RawPacket) : "NULL").ToString();
        }
    }
}
