/*
 * Runs a byte-level request and response exchange over a Communication link. Sending builds the
 * request packet with the packet builder, logs it and writes its raw bytes. AfterSendHandler then
 * copies the request's command code into the response, and receiving uses that code to look up the
 * expected response length and check the echoed header. Each response is read one byte at a time,
 * with per-byte timeouts from CommeterProtocolConfiguration, and ends in a one-byte additive
 * checksum. Request code 0x07 expects a second frame.
 */
using System;
using System.IO;
using System.Text;

using Melvitia.StringUtils;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol;

namespace Melvitia.CommunicationLibrary.Protocols.CommeterProtocol
{
    public class CommeterProtocol : Protocol
    {
        public CommeterProtocol(Communication communication, ProtocolConfigration configuration)
        : base(communication, configuration)
        {
            packetBuilder = new CommeterPacketBuilder();
        }

        protected override Type GetProtocolConfigurationType()
        {
            return typeof(CommeterProtocolConfiguration);
        }

        protected override void InternalSend(Request request)
        {
            CommeterRequestPacket packet;

            if (!(request is CommeterProtocolRequest))
            {
                throw new ArgumentException("request must be of CommeterProtocolRequest type");
            }

            packet = (request as CommeterProtocolRequest).Packet;

            // Build errors that are not already DevCommException become
            // SendRequestFailedBuildPacketErrorNotSpecified. Errors from the write itself are not
            // wrapped here.
            try
            {
                packetBuilder.BuildPacket(packet);

                CommunicationLog.Append(ServiceUtils.LogTypeEnum.Debug,
                    new StringBuilder()
                    .AppendLine("CommeterProtocol.InternalSend, After packet build")
                    .AppendLine("Packet")
                    .AppendTextWithIndent(packet.ToDebugString()).ToString());
            }
            catch (DevCommException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw DevCommException.Create(ex, DevCommErrorEnum.SendRequestFailedBuildPacketErrorNotSpecified);
            }

            // Sends the whole RawPacket that BuildPacket produced.
            comm.Write(packet.RawPacket, 0, packet.RawPacket.Length);
        }

        protected override void InternalReceive(Response response)
        {
            if (!(response is CommeterProtocolResponse))
            {
                throw new ArgumentException("response must be of CommeterProtocolResponse type");
            }

            CommeterProtocolResponse commeterResponse = (CommeterProtocolResponse)response;
            CommeterResponsePacket packet = commeterResponse.Packet;

            // A command listed with length 0 has no response, so nothing is read. This relies on
            // RequestCommandCode, which AfterSendHandler sets.
            if (Consts.RESP_CMD_LENS.ContainsKey(commeterResponse.RequestCommandCode) && Consts.RESP_CMD_LENS[commeterResponse.RequestCommandCode] == 0)
                return;

            // One MemoryStream is passed to every ReadByte call for this response, across both
            // frames of a 0x07 exchange.
            using (var mem = new MemoryStream())
            {
                // The first byte gets FirstCharToCharTimeout, and each later byte gets
                // ChartToCharTimeout.
                packet.CommandCode = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).FirstCharToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                packet.Byte2 = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);

                // The header must echo the request code, that code must be in RESP_CMD_LENS, and
                // the second byte must equal the table length minus 2. Example: a table length of
                // 6 requires Byte2 = 4; then 6 - 3 = 3 data bytes and one checksum byte follow,
                // for 1 + 1 + 3 + 1 = 6 bytes.
                if (packet.CommandCode != commeterResponse.RequestCommandCode ||
                    !Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.RESP_CMD_LENS.ContainsKey(packet.CommandCode) ||
                    packet.Byte2 != Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.RESP_CMD_LENS[packet.CommandCode] - 2)
                {
                    throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
                }

                // Lengths of 3 or less carry no data, so Data stays null and the checksum byte
                // follows the two header bytes directly.
                if (Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.RESP_CMD_LENS[packet.CommandCode] > 3)
                {
                    var data_len = Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.RESP_CMD_LENS[packet.CommandCode] - 3;

                    packet.Data = new byte[data_len];

                    for (int i = 0; i < data_len; ++i)
                    {
                        packet.Data[i] = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                    }
                }

                ReadAndVerifyCheckSum(packet, mem);

                // For request 0x07, the first frame's Data[0] must be 0x15, and a second frame
                // follows, read with the EraseDataMem2ndResponse timeouts. Indexing Data[0]
                // requires the table length for 0x07 to be greater than 3.
                if ((response as CommeterProtocolResponse).RequestCommandCode == 0x07)
                {
                    if(packet.Data[0] != 0x15)
                    {
                        throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
                    }

                    packet.CommandCode = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).EraseDataMem2ndResponseFirstCharToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                    packet.Byte2 = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).EraseDataMem2ndResponseChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);

                    if (packet.CommandCode != commeterResponse.RequestCommandCode ||
                        !Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.RESP_CMD_LENS.ContainsKey(packet.CommandCode) ||
                        packet.Byte2 != Melvitia.CommunicationLibraryCommon.Protocols.CommeterProtocol.Consts.RESP_CMD_LENS[packet.CommandCode] - 2)
                    {
                        throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
                    }

                    // Only one data byte of the second frame is read, and it overwrites Data[0].
                    // The frame's checksum is then computed over the whole Data array, and Data[0]
                    // must again be 0x15.
                    packet.Data[0] = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);

                    ReadAndVerifyCheckSum(packet, mem);

                    if(packet.Data[0] != 0x15)
                    {
                        throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one byte with ChartToCharTimeout and compares it with ComputeCheckSum; a mismatch
        /// is BadResponseCRC.
        /// </summary>
        private void ReadAndVerifyCheckSum(CommeterResponsePacket packet, MemoryStream mem)
        {
            byte checkSum = ReadByte(mem, (Configuration as CommeterProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
            byte computedCheckSum = ComputeCheckSum(packet);

            if (checkSum != computedCheckSum)
            {
                throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
            }
        }

        /// <summary>
        /// Adds the command code, Byte2 and, when data is present, the value of
        /// RSLoggerPacketBuilder.ComputeCheckSum over Data, keeping the low eight bits. Example
        /// without data: 0xF0 + 0x20 = 0x110, which gives 0x10.
        /// </summary>
        public static byte ComputeCheckSum(CommeterResponsePacket packet)
        {
            uint result = 0;

            result += packet.CommandCode;
            result += packet.Byte2;

            if (packet.Data != null && packet.Data.Length > 0)
            {
                return (byte)(result + RSLoggerPacketBuilder.ComputeCheckSum(packet.Data, 0, packet.Data.Length));
            }
            else
            {
                return (byte)(result);
            }
        }

        /// <summary>
        /// Both objects must be Commeter types; the copied command code is what InternalReceive
        /// checks the response against.
        /// </summary>
        public override void AfterSendHandler(Request request, Response response)
        {
            if (!(request is CommeterProtocolRequest))
            {
                throw new ArgumentException("Request must be of CommeterProtocolRequest type.");
            }

            if (!(response is CommeterProtocolResponse))
            {
                throw new ArgumentException("Request must be of CommeterProtocolResponse type.");
            }

            (response as CommeterProtocolResponse).RequestCommandCode = (request as CommeterProtocolRequest).Packet.CommandCode;
        }
    }
}
