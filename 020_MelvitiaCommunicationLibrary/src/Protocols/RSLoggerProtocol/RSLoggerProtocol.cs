/*
 * Runs one request-reply exchange with an RS data logger. A request goes out as five bytes, and
 * AfterSendHandler copies its command code and third byte onto the response, which InternalReceive
 * needs to check the reply and size its data. A reply is a command code, a status, optional data
 * and a checksum. An error status ends the reply early and is left in Packet.Status for
 * CheckDeviceResponsedError, while an erase request gets two replies in a row.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using System.IO;
using Melvitia.CommunicationLibraryCommon.Protocols.RSLoggerProtocol;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol
{

    public class RSLoggerProtocol : Protocol
    {
        public RSLoggerProtocol(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
        {
            this.packetBuilder = new RSLoggerPacketBuilder();
        }

        protected override Type GetProtocolConfigurationType()
        {
            return typeof(RSLoggerProtocolConfiguration);
        }


        protected override void InternalSend(Request request)
        {
            if (!(request is RSLoggerProtocolRequest))
            {
                throw new ArgumentException("request must be of RSLoggerProtocolRequest type");
            }
            RSLoggerRequestPacket packet = (request as RSLoggerProtocolRequest).Packet;
            try
            {
                this.packetBuilder.BuildPacket(packet);
                CommunicationLog.Append(LogTypeEnum.Debug, new StringBuilder().AppendLine("RSLoggerProtocol.InternalSend, After packet build")
                                              .AppendLine("Packet").AppendTextWithIndent(packet.ToDebugString()).ToString());
            }
            catch (DevCommException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw DevCommException.Create(ex, DevCommErrorEnum.SendRequestFailedBuildPacketErrorNotSpecified);
            }

            // Exactly five bytes are written, matching the fixed length BuildPacket gives
            // RawPacket.
            this.comm.Write(packet.RawPacket, 0, 5);
        }

        /// <summary>
        /// Returns true for an error status, after its checksum has been read and verified, meaning
        /// the reply has no more bytes; returns false when data may follow. Unknown statuses,
        /// command codes missing from RESPONSES_DATA_LENGTHS, and command codes that differ from
        /// the request's are all rejected as BadResponseCRC errors. Because the status is checked
        /// first, an error reply skips the command code checks.
        /// </summary>
        private bool CheckCmdCodeAndStatusByte(RSLoggerResponsePacket packet, MemoryStream mem, byte requestCommandCode)
        {
            if (!Consts.ALL_STATUSES.Contains(packet.Status))
            {
                throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
            }
            if (Consts.ERR_STATUSES.Contains(packet.Status))
            {
                ReadAndVerifyCheckSum(packet, mem);
                return true;
            }
            // This key check also guarantees that the later RESPONSES_DATA_LENGTHS lookups in
            // InternalReceive find an entry.
            if (!Consts.RESPONSES_DATA_LENGTHS.ContainsKey(packet.CommandCode))
            {
                throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
            }
            if (packet.CommandCode != requestCommandCode)
            {
                throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
            }

            return false;
        }

        protected override void InternalReceive(Response response)
        {
            if (!(response is RSLoggerProtocolResponse))
            {
                throw new ArgumentException("response must be of RSLoggerProtocolResponse type");
            }
            RSLoggerResponsePacket packet = (response as RSLoggerProtocolResponse).Packet;

            using (MemoryStream mem = new MemoryStream())
            {
                packet.CommandCode = ReadByte(mem, (Configuration as RSLoggerProtocolConfiguration).FirstCharToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                packet.Status = ReadByte(mem, (Configuration as RSLoggerProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);

                if (CheckCmdCodeAndStatusByte(packet, mem, (response as RSLoggerProtocolResponse).RequestCommandCode))
                {
                    return;
                }

                // When the table gives zero, no data is read and Data keeps its earlier value,
                // which is null on a new packet.
                if (Consts.RESPONSES_DATA_LENGTHS[packet.CommandCode] > 0)
                {
                    int length = 0;
                    // Command 3 with request byte 3 equal to 0x7F reads 128 data bytes instead of
                    // the table's length.
                    if (packet.CommandCode == 3 && (response as RSLoggerProtocolResponse).RequestByte3 == 0x7F)
                    {
                        length = 128;
                    }
                    else
                    {
                        length = Consts.RESPONSES_DATA_LENGTHS[packet.CommandCode];
                    }

                    packet.Data = new byte[length];

                    for (int i = 0; i < length; i++)
                    {
                        packet.Data[i] = ReadByte(mem, (Configuration as RSLoggerProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                    }
                }

                // Runs only after Data is filled, because the checksum covers the command code,
                // the status and the data.
                ReadAndVerifyCheckSum(packet, mem);


                // Every reply except the one to an erase must carry the OK status at this point.
                if ((response as RSLoggerProtocolResponse).RequestCommandCode != (byte)CommandCodes.EraseDataMem)
                {
                    if (packet.Status != (byte)StatusCodes.OK)
                    {
                        throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
                    }
                }
                else
                {
                    // An erase is answered first with the DataMemEmpty status and then by a second
                    // reply, read with its own erase timeouts. That second reply must pass the
                    // same command code checks, have a matching checksum and end with OK.
                    if (packet.Status != (byte)StatusCodes.DataMemEmpty)
                    {
                        throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
                    }
                    packet.CommandCode = ReadByte(mem, (Configuration as RSLoggerProtocolConfiguration).EraseDataMem2ndResponseFirstCharToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                    packet.Status = ReadByte(mem, (Configuration as RSLoggerProtocolConfiguration).EraseDataMem2ndResponseChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);

                    if (CheckCmdCodeAndStatusByte(packet, mem, (response as RSLoggerProtocolResponse).RequestCommandCode))
                    {
                        return;
                    }
                  
                    ReadAndVerifyCheckSum(packet, mem);
                    if (packet.Status != (byte)StatusCodes.OK)
                    {
                        throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the checksum byte that ends every reply and compares it with ComputeCheckSum over
        /// the bytes already stored in the packet; a mismatch raises BadResponseCRC.
        /// </summary>
        private void ReadAndVerifyCheckSum(RSLoggerResponsePacket packet, MemoryStream mem)
        {
            byte readCheckSum = ReadByte(mem, (Configuration as RSLoggerProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
            byte computedCheckSum = ComputeCheckSum(packet);
            if (readCheckSum != computedCheckSum)
            {
                throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
            }
        }


        /// <summary>
        /// Copies the request's command code and third byte onto the response, so it must run
        /// before InternalReceive.
        /// </summary>
        public override void AfterSendHandler(Request request, Response response)
        {

            if (!(request is RSLoggerProtocolRequest))
            {
                throw new ArgumentException("Request must be of RSLoggerProtocolRequest type.");
            }
            if (!(response is RSLoggerProtocolResponse))
            {
                throw new ArgumentException("Request must be of RSLoggerProtocolResponse type.");
            }

            (response as RSLoggerProtocolResponse).RequestCommandCode = (request as RSLoggerProtocolRequest).Packet.CommandCode;
            (response as RSLoggerProtocolResponse).RequestByte3 = (request as RSLoggerProtocolRequest).Packet.Byte3;

        }

        public override bool CanRepeatAfterDeviceRespondedError(Response response, DevCommException ex)
        {
            base.CanRepeatAfterDeviceRespondedError(response, ex);

            // Repeats only when the response allows repeats and its code list is either empty or
            // holds the device's error code. With the default list {2}, error code 2 is repeated
            // and any other is not. The list must not be null, because Any() is called on it.
            return response.RepeatAttemptIfErrorResponseDetected &&
                (!response.ErrorResponseRepeatForResponseCodes.Any() || response.ErrorResponseRepeatForResponseCodes.Any(x => x == ex.DeviceErrorResponseCode));
        }

        public override void CheckDeviceResponsedError(Response response)
        {
            if (!response.PerformErrorResponseCheck)
            {
                return;
            }

            if (!(response is RSLoggerProtocolResponse))
            {
                throw new ArgumentException("Illegal value of parameter response");
            }
            RSLoggerProtocolResponse rsResponse = response as RSLoggerProtocolResponse;
            // An error status left behind by InternalReceive's early return becomes a device error
            // response for the RS logger type.
            if (Consts.ERR_STATUSES.Contains(rsResponse.Packet.Status))
            {
                throw DevCommException.CreateErrorResponse(rsResponse.Packet.Status, Types.DevType.RSLogger);
            }
        }

        /// <summary>
        /// The same low-byte sum as the builder's checksum, taken over the command code, the status
        /// and the data; for example, command 0x05, status 0x00 and data bytes 0x10 and 0x20 give
        /// 0x35.
        /// </summary>
        public static byte ComputeCheckSum(RSLoggerResponsePacket packet)
        {
            int checkSum = 0;

            checkSum += packet.CommandCode;
            checkSum += packet.Status;
            if (packet.Data != null && packet.Data.Length > 0)
            {
                checkSum += RSLoggerPacketBuilder.ComputeCheckSum(packet.Data, 0, packet.Data.Length);
            }

            return (byte)checkSum;
        }


    }
}
