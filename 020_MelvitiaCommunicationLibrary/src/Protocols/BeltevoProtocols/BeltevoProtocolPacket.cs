/*
 * Holds the fields common to Beltevo packets: a sender, a command code, a four-byte sub-address and
 * data, plus a copy of the encoded bytes and an expected length. Both constructors leave
 * SubAddress and Data non-null right after construction.
 */
using System;
using System.Text;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocolPacket : Packet
    {
        private byte[] subAddress;

        public BeltevoProtocolPacket(byte sender, byte commandCode, byte[] subAddress, byte[] data)
        {
            // A null sub-address becomes four zero bytes and null data becomes an empty array;
            // only a non-null sub-address of another length is rejected.
            if (subAddress == null)
            {
                subAddress = new byte[4];
            }
            if (data == null)
            {
                data = new byte[0];
            }
            if (subAddress.Length != 4)
            {
                throw new ArgumentOutOfRangeException("Array length of parameter subAdrress must be 4.");
            }
            this.Sender = sender;
            this.CommandCode = commandCode;
            // The caller's array is stored as is, so later changes to it show up in SubAddress.
            this.subAddress = subAddress;
            this.Data = data;
        }

        public BeltevoProtocolPacket()
        {
            this.subAddress = new byte[4];
            this.Data = new byte[0];
        }

        /// <summary>
        /// Copy of packet after CobsEncode before send to device e.g. for debug reasons.
        /// </summary>
        public byte[] CobsEncodedRawPacket
        {
            get;
            set;
        }

        /// <summary>
        /// Packet sender ID.
        /// </summary>
        public byte Sender
        {
            get;
            set;
        }

        public byte CommandCode
        {
            get;
            set;
        }

        /// <summary>
        /// There is no setter, so the sub-address changes only through the constructor or by
        /// writing into the returned array.
        /// </summary>
        public byte[] SubAddress
        {
            get
            {
                return this.subAddress;
            }
        }

        public byte[] Data
        {
            get;
            set;
        }

        public int ExpectedPacketLength
        {
            get;
            set;
        }

        public override string ToDebugString()
        {
            var sb = new StringBuilder(base.ToDebugString());
            // Null arrays are printed as NULL, so a partly filled packet can still be printed.
            sb.AppendLine(String.Format("CobsEncodedRawPacket: {0}", this.CobsEncodedRawPacket != null ? BitConverter.ToString(this.CobsEncodedRawPacket) : "NULL"));
            sb.AppendLine(String.Format("CobsEncodedRawPacket.Length: {0}", this.CobsEncodedRawPacket != null ? this.CobsEncodedRawPacket.Length.ToString() : "NULL"));
            sb.AppendLine(String.Format("Sender: {0}", this.Sender));
            sb.AppendLine(String.Format("CommandCode: {0}", this.CommandCode));
            sb.AppendLine(String.Format("subAddress: {0}", this.subAddress != null ? BitConverter.ToString(this.subAddress) : "NULL"));
            sb.AppendLine(String.Format("Data: {0}", this.Data != null ? BitConverter.ToString(this.Data) : "NULL"));

            return sb.ToString();
        }
    }
}
