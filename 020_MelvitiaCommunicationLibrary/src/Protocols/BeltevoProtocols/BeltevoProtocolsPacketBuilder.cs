/*
 * Converts Beltevo packets to and from their serial form: a raw frame of 9 header bytes, the data
 * and a 2-byte CRC16, which is then COBS-encoded with a leading frame-detect byte. BuildPacket
 * validates a packet and produces RawPacket and CobsEncodedRawPacket. GetDataLength reads the data
 * length from the first encoded bytes so the receiver knows how much to read, and ParsePacket
 * decodes a full frame, checks its length and CRC, and fills the packet fields. Subclasses decide
 * what header byte 1 holds and the maximum request data length.
 */
using System;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibraryCommon;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocolsPacketBuilder : PacketBuilder
    {
        public const double factorCobsCoding = 1.5;

        /// <summary>
        /// Map header byte 1 to and from a packet field; the numbered builders use PacketNumber.
        /// </summary>
        protected abstract void SetSecondByte(BeltevoProtocolPacket packet, byte value);
        protected abstract byte GetSecondByte(BeltevoProtocolPacket packet);
        /// <summary>
        /// Upper limit on request data length, checked in BuildPacket after the 65535-byte limit.
        /// </summary>
        protected abstract int MaxRequestDataLength { get; }

        /// <summary>
        /// Gets Data.Length from <paramref name="partOfPacket"/>
        /// </summary>
        /// <param name="partOfPacket">Part of packet contains minimal 11 bytes coded by Cobs</param>
        /// <returns>Length of Packet's Data</returns>
        public int GetDataLength(byte[] partOfPacket)
        {
            if (partOfPacket.Length < 11)
            {
                throw new ArgumentException("partOfPacket length must be 11 or more bytes.");
            }
            // dekodovani
            byte[] rawPacketPart = null;
            try
            {
                // Decoding starts at index 1, past the frame-detect byte. A frame-detect byte
                // inside the encoded data gets its own error code, and any other decoding failure
                // is wrapped as a COBS decoding error.
                COBSCodec.Decode(partOfPacket, 1, (uint)(partOfPacket.Length - 1), out rawPacketPart);
            }
            catch (CobsDecodeFrameDetectFoundException)
            {
                // nalezen dalsi znak ramce, jina chyba zatim dale odchytlena
                throw DevCommException.Create(DevCommErrorEnum.BadResponseEncodedCobsContainsFrameDetectChar);
            }
            // fix vs1.2.30"Je nutno vyrizovat vyjimku DevComException"
            catch (Exception ex)
            {
                throw DevCommException.Create(ex, DevCommErrorEnum.BadResponseDecodingCobsErrorNotSpecified);
            }

            // The length field sits at decoded offsets 7 and 8, so at least 9 decoded bytes are
            // needed; shorter input throws a plain Exception, which InternalReceive wraps.
            if (rawPacketPart.Length < 9)
            {
                throw new Exception("Short input data, check after decoding by cobs.");
            }

            byte[] dataLenBytes = new byte[2];
            // The length is big-endian: bytes 0x00 0x05 are reversed on little-endian hosts and
            // read as 5, so the result lies in 0..65535.
            Array.Copy(rawPacketPart, 7, dataLenBytes, 0, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(dataLenBytes);
            }
            // transfer to int (in fact ushort)
            return BitConverter.ToUInt16(dataLenBytes, 0);          
        }

        /// <summary>
        /// Parses packet and transfers to the original format. Parsed item is packet.Data and packet.Addr1 and packet.Addr2.
        /// </summary>
        /// <param name="packet">Must contain packet.CobsEncodedRawPacket</param>
        /// <returns></returns>
        PacketBuilderResultEnum ParsePacket(BeltevoProtocolPacket packet)
        {
            // InternalReceive always passes at least the 12 bytes it reads before calling
            // GetDataLength.
            if (packet.CobsEncodedRawPacket.Length < 12)
            {
                throw new ArgumentException("Argument must not be less than 11","Length of packet");
            }

            // dekodovani
            try
            {
                packet.RawPacket = COBSCodec.DecodePacket(packet.CobsEncodedRawPacket);
            }
            catch (CobsDecodeFrameDetectFoundException )
            {
                throw DevCommException.Create(DevCommErrorEnum.BadResponseEncodedCobsContainsFrameDetectChar);
            }
            // fix vs1.2.30 "je nutno vyrizovat vyjimku DevComException"
            catch (Exception ex)
            {
                throw DevCommException.Create(ex, DevCommErrorEnum.BadResponseDecodingCobsErrorNotSpecified);
            }
            
            byte[] serialPacket = packet.RawPacket;

            #region CHECKING PACKET
            // kontrola, zda nam nepřišla méně než kratší paket
            if (serialPacket.Length < packet.ExpectedPacketLength)
            {
                // A decoded frame shorter than ExpectedPacketLength returns NotAllData instead of
                // failing, so the caller can read more bytes and parse again. ExpectedPacketLength
                // has to be set before this call.
                return PacketBuilderResultEnum.NotAllData;
            }

            //crc
            ushort recievedCrc = Crc16.CalcCRC16(serialPacket, 0, serialPacket.Length - 2);
            // The CRC16 covers every decoded byte except the last two, which hold the received CRC
            // big-endian; a mismatch throws BadResponseCRC.
            byte[] packetCrcBytes = new byte[2];
            Array.Copy(serialPacket, serialPacket.Length - 2, packetCrcBytes, 0, 2);

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(packetCrcBytes);
            }
            if (recievedCrc != BitConverter.ToUInt16(packetCrcBytes, 0))
            {
                // 2014 11 25 fix vs1.2.30 throw + vyjimka v jave
                throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
            }
            #endregion // CHECKING PACKET

            // Header layout: byte 0 is the sender, byte 1 the subclass-defined byte, byte 2 the
            // command code, and bytes 3 to 6 the sub-address. The sub-address is copied into the
            // packet's existing SubAddress array, which must hold at least 4 bytes.
            packet.Sender = serialPacket[0];
            SetSecondByte(packet, serialPacket[1]);
            packet.CommandCode = serialPacket[2];
            Array.Copy(serialPacket, 3, packet.SubAddress, 0, 4);

            #region DATA_ITEM
            // Do Packet.Data se uloží pouze to, co je v datové ¨èásti a ne padding atp. Ty se nekopírují!!!
            byte[] dataLenBytes = new byte[2];
            Array.Copy(serialPacket, 7, dataLenBytes, 0, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(dataLenBytes);
            }
            // Only as many bytes as the length field gives are copied from offset 9; anything
            // between the data and the CRC is not kept in Data.
            int dataItemLenCopy = BitConverter.ToUInt16(dataLenBytes, 0);          
            packet.Data = new byte[dataItemLenCopy];
            Array.Copy(serialPacket, 9, packet.Data, 0, dataItemLenCopy);
            #endregion // DATA_ITEM

            return PacketBuilderResultEnum.Ok;
        }

        /// <summary>
        /// Parses packet and transfers to the original format. Parsed items are Packet.Data, Packet.Addr1 and Packet.Addr2.
        /// </summary>
        /// <param name="packet">Must contain packet.CobsEncodedRawPacket</param>
        /// <returns></returns>
        public override PacketBuilderResultEnum ParsePacket(Packet packet)
        {
            if ((packet == null) || !(packet is BeltevoProtocolPacket))
            {
                throw new ArgumentException("Illegal value of parameter packet");
            }
            return ParsePacket((BeltevoProtocolPacket)packet);
        }

        PacketBuilderResultEnum BuildPacket(BeltevoProtocolPacket packet)
        {
            // All checks run before anything is built: the sender must be an allowed request
            // value, the sub-address exactly 4 bytes, and the data at most 65535 bytes and at most
            // MaxRequestDataLength. Null data is sent as empty.
            if (!BeltevoProtoConsts.ALLOWED_SENDER_REQUEST_VALUES.Contains(packet.Sender))
            {
                throw new ArgumentException("Illegal sender value.");
            }
            if (packet.SubAddress.Length != 4)
            {
                throw new ArgumentException("Illegal address size.");
            }

            if (packet.Data == null)
            {
                packet.Data = new byte[0];
            }
            if (packet.Data.Length > ushort.MaxValue)
            {
                throw new ArgumentException("Illegal length of data (2 bytes address length).");
            }
            if (packet.Data.Length > MaxRequestDataLength)
            {
                throw new ArgumentException("Illegal length of request data.");
            }

            #region Following item makes '11 packet' - without start and stop character

            // Serialized data LEN item
            byte[] dataLenBytes = new byte[2];
            dataLenBytes = BitConverter.GetBytes((ushort)packet.Data.Length);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(dataLenBytes);
            }

            // The raw frame size is 9 + data + 2, so 3 data bytes give 14 bytes, with the length
            // field 0x00 0x03 and the CRC at offsets 12 and 13.
            packet.RawPacket = new byte[9 + packet.Data.Length + 2];
            byte[] serialPacket = packet.RawPacket;

            serialPacket[0] = packet.Sender;
            serialPacket[1] = GetSecondByte(packet);
            serialPacket[2] = packet.CommandCode;

            Array.Copy(packet.SubAddress, 0, serialPacket, 3, packet.SubAddress.Length);
            serialPacket[7] = dataLenBytes[0];
            serialPacket[8] = dataLenBytes[1];

            Array.Copy(packet.Data, 0, serialPacket, 9, packet.Data.Length);

            // The CRC16 is computed over all bytes before the last two and stored big-endian in
            // them, matching the check in ParsePacket.
            byte[] crcBytes = BitConverter.GetBytes(Crc16.CalcCRC16(serialPacket, 0, serialPacket.Length - 2));
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(crcBytes);
            }

            Array.Copy(crcBytes, 0, serialPacket, serialPacket.Length - 2, 2);
            #endregion // Following item makes packet '11' - without start and stop character

            // Pøevod do 'SS' packetu
            try
            {
                // Encoding failures are wrapped as a send-time COBS error; the result starts with
                // the frame-detect byte that InternalReceive looks for.
                packet.CobsEncodedRawPacket = COBSCodec.EncodeAndPrependFrameDetect(serialPacket);
            }
            catch (Exception e)
            {
                throw DevCommException.Create(e, DevCommErrorEnum.SendRequestFailedEncodingCobsErrorNotSpecified);
            }

            return PacketBuilderResultEnum.Ok;
        }

        public override PacketBuilderResultEnum BuildPacket(Packet packet)
        {
            if ((packet == null) || !(packet is BeltevoProtocolPacket))
            {
                throw new ArgumentException("Illegal value of parameter packet");
            }
            return BuildPacket((BeltevoProtocolPacket)packet);
        }
    }
}
