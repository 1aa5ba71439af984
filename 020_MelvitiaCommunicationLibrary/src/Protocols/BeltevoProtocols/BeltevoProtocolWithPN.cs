/*
 * Sends and receives numbered, COBS-framed Beltevo packets over a serial link, leaving the sender
 * id, the device type for error reports and the packet builder to subclasses. InternalSend stamps
 * each outgoing packet with the next packet number, has the builder encode it and writes the
 * encoded bytes. AfterSendHandler copies that number into the response. InternalReceive skips to
 * the ':' frame start, reads the fixed header to learn the data length, then reads until the
 * builder parses the frame, dropping frames whose packet number or sender differ, up to a
 * configured count. CheckIfResponseExpected and CheckDeviceResponsedError then judge the parsed
 * response.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.ExceptionServices;
using Melvitia.CommunicationLibrary.Protocols;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.ServiceUtils;
using Melvitia.Exceptions;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.Types;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols
{
    public abstract class BeltevoProtocolWithPN : BeltevoProtocol
    {
        #region Fields
        /// <summary>
        /// Last number handed out by GetNewpacketNumber, shared by every send on this instance; it
        /// starts at 0, so the first packet gets 1.
        /// </summary>
        private byte lastPacketNumber;
        #endregion // Fields

        #region Constructor
        public BeltevoProtocolWithPN(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
        {
            this.lastPacketNumber = 0;
        }
        #endregion // Constructor

        /// <summary>
        /// Returns the next packet number in the cycle 1..255 and never returns 0: from 0 it
        /// returns 1, from 254 it returns 255, and from 255 it resets to 0 and returns 1 again.
        /// </summary>
        byte GetNewpacketNumber()
        {
            if (this.lastPacketNumber == 255)
                this.lastPacketNumber = 0;

            return ++this.lastPacketNumber;
        }

        /// <summary>
        /// Sender id that every accepted reply must carry; InternalReceive compares each received
        /// packet's Sender with it.
        /// </summary>
        protected abstract int GetSender();

        protected override Type GetProtocolConfigurationType()
        {
            return typeof(BeltevoProtocolWithPNConfiguration);
        }
        /// <summary>
        /// Accepts only BeltevoProtocolWithPNRequest because its packet carries the packet number;
        /// any other request type raises ArgumentException before anything is written.
        /// </summary>
        protected override void InternalSend(Request request)
        {
            if (!(request is BeltevoProtocolWithPNRequest))
            {
                throw new ArgumentException("request must be of BeltevoProtocolWithPNRequest type");
            }
            InternalSend((BeltevoProtocolWithPNPacket)((BeltevoProtocolWithPNRequest)request).Packet);
        }
        /// <summary>
        /// Each call takes a fresh packet number, even when the same request is sent again, so the
        /// reply is matched against the number of the latest send.
        /// </summary>
        void InternalSend(BeltevoProtocolWithPNPacket packet)
        {
            #region Sestavení data paketu
            // assembly packet data
            // - packet number
            packet.PacketNumber = GetNewpacketNumber();

            // DevCommException from the builder passes through unchanged, and any other exception
            // is wrapped with the build-failure code, so callers only see DevCommException from
            // this step.
            try
            {
                this.packetBuilder.BuildPacket(packet);
                CommunicationLog.Append(LogTypeEnum.Debug, new StringBuilder()
                    .AppendLine("BeltevoProtocolWithPN.InternalSend, After packet build")
                    .AppendLine("Packet")
                        .AppendTextWithIndent(packet.ToDebugString())
                    .ToString()
                    );
            }
            catch (DevCommException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw DevCommException.Create(e, DevCommErrorEnum.SendRequestFailedBuildPacketErrorNotSpecified);
            }
            #endregion // Sestavení data paketu

            #region Zapis paketu na sériovou linku
            // Writes the whole encoded frame, including the leading frame-detect byte added by the
            // builder.
            this.comm.Write(packet.CobsEncodedRawPacket, 0, packet.CobsEncodedRawPacket.Length);
            #endregion // Zapis paketu na sériovou linku
        }


        protected override void InternalReceive(Response response)
        {
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("response must of BeltevoProtocolWithPNResponse type");
            }
            InternalReceive((BeltevoProtocolWithPNResponse)response);
        }
        void InternalReceive(BeltevoProtocolWithPNResponse response)
        {
            #region Read responsed packet 

            // mem is handed to every ReadByte call for all attempts of this receive.
            using (MemoryStream mem = new MemoryStream())
            {
                // attempt counts frames rejected for a wrong packet number or sender; ok ends the
                // loop once a frame matches both.
                int attempt = 0;
                bool ok = false;

                while (!ok)
                {
                    CommunicationLog.Append(LogTypeEnum.Debug, new StringBuilder()
                        .AppendLine(string.Format("BeltevoProtocolWithPN.InternalReceive: Attempt {0} from {1} (Configuration.NumOfIgnoredUnexpectedResponses)", attempt + 1, ((BeltevoProtocolWithPNConfiguration)(this.Configuration)).NumOfIgnoredUnexpectedResponses))
                        .AppendLine("Response")
                            .AppendTextWithIndent(response.ToDebugString())
                        .ToString()
                        );


                    #region Reading all data before ':' (skip to FrameDetect)
                    // Consumes bytes up to and including the ':' frame start, or throws a timeout
                    // or too-many-illegal-chars DevCommException.
                    this.SkipToFrameDetect(mem);
                    #endregion

                    #region Reading packet
                    // Every byte inside a frame is read with the char-to-char timeout, unlike the
                    // first byte waited for in SkipToFrameDetect.
                    var responseTimeout = ((BeltevoProtocolWithPNConfiguration)(this.Configuration)).TimeoutCharToChar;
                    using (MemoryStream memDataPart = new MemoryStream())
                    {
                        // The ':' goes back at index 0 so the buffer has the same layout as a
                        // built frame; GetDataLength skips that index when decoding.
                        memDataPart.WriteByte(58); // because it is skipped by SkipToFrameDetect
                        // Reads 11 more bytes, giving a 12-byte buffer: enough for GetDataLength's
                        // minimum of 11 and for the decoded header to reach the length bytes at
                        // offsets 7 and 8.
                        for (int i = 1; i < 12; i++)
                        {
                            memDataPart.WriteByte(this.ReadByte(mem, responseTimeout, DevCommErrorEnum.DevNotRespondInFrameTimeouted));
                        }

                        try
                        {
                            // ExpectedPacketLength is the decoded frame size: 9 header bytes, the
                            // data, and 2 CRC bytes, so a data length of 2 gives 13. Any
                            // non-DevComm failure here, such as a header that decodes to fewer
                            // than 9 bytes, is wrapped with the GetDataLength error code.
                            response.Packet.ExpectedPacketLength = 9 + ((BeltevoProtocolsPacketBuilder)this.packetBuilder).GetDataLength(memDataPart.ToArray()) + 2;
                        }
                        catch (DevCommException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            throw DevCommException.Create(ex, DevCommErrorEnum.BadResponseGetDataLengthErrorNotSpecified);
                        }

                        // Reads until the encoded buffer holds ExpectedPacketLength bytes; with 13
                        // expected and 12 already in the buffer, one more byte is read.
                        for (int i = 12; i < response.Packet.ExpectedPacketLength; i++)
                        {
                            memDataPart.WriteByte(this.ReadByte(mem, responseTimeout, DevCommErrorEnum.DevNotRespondInFrameTimeouted));
                        }
                        response.Packet.CobsEncodedRawPacket = memDataPart.ToArray();

                        //parsing packet, testing last 2 bytes and testing if everything was got 
                        while (ParsePacketWithCommExcCatching(this.packetBuilder, response.Packet) != PacketBuilderResultEnum.Ok)
                        {
                            // The encoded buffer can still decode to fewer than
                            // ExpectedPacketLength bytes. While the builder reports NotAllData,
                            // one more byte is appended and the whole buffer is parsed again; a
                            // CRC or decoding failure throws instead of looping.
                            memDataPart.WriteByte(this.ReadByte(mem, responseTimeout, DevCommErrorEnum.DevNotRespondInFrameTimeouted));
                            response.Packet.CobsEncodedRawPacket = memDataPart.ToArray();
                        }
                    }

                    #endregion

                    #region testing response.Packet.PacketNumber != response.PacketWithPN.PacketNumber and response.Packet.Sender != ((BeltevoProtocolRequest)response.Request).Packet.Sender
                    // A frame with another packet number or from another sender is treated as an
                    // unrelated reply: it is dropped and the loop reads the next frame, until
                    // NumOfIgnoredUnexpectedResponses frames have been rejected.
                    if (response.RequestPacketNumber != response.PacketWithPN.PacketNumber ||
                        response.Packet.Sender != this.GetSender())
                    {
                        attempt++;
                        // With NumOfIgnoredUnexpectedResponses of 3, the first two mismatching
                        // frames are skipped and the third throws; with 0 or 1, the first mismatch
                        // throws.
                        if (attempt >= ((BeltevoProtocolWithPNConfiguration)(this.Configuration)).NumOfIgnoredUnexpectedResponses)
                        {
                            // When both the packet number and the sender differ, the wrong packet
                            // number is the one reported.
                            if (response.RequestPacketNumber != response.PacketWithPN.PacketNumber)
                            {
                                throw DevCommException.Create(DevCommErrorEnum.BadResponseBadPacketNumber);
                            }
                            else if (response.Packet.Sender != this.GetSender())
                            {
                                throw DevCommException.Create(DevCommErrorEnum.BadResponseSender);
                            }
                            else
                            {
                                throw new InvalidOperationException("Internal exception: Uncatched error type when testing NumOfIgnoredUnexpectedResponse");
                            }
                        }
                        else
                        {
                            // repeat reading frame from serial line
                        }
                    }
                    else
                    {
                        ok = true;
                    }
                    #endregion // testing response.Packet.PacketNumber != response.PacketWithPN.PacketNumber and response.Packet.Sender != ((BeltevoProtocolRequest)response.Request).Packet.Sender
                }
                #endregion // Read responsed packet 
            }
        }

        /// <summary>
        /// Skip to frame detect (colon). Reading data from MemoryStream.
        /// </summary>
        void SkipToFrameDetect(MemoryStream mem)
        {
            // The first byte is read with the longer frame-detect timeout; if it is ':', the
            // method returns at once.
            var frameDetectTimeout = ((BeltevoProtocolWithPNConfiguration)(this.Configuration)).TimeoutFrameDetect;
            if (this.ReadByte(mem, frameDetectTimeout, DevCommErrorEnum.DevNotRespondFrameDetectNoCharTimeouted) != 58)
            {
                var responseTimeout = ((BeltevoProtocolWithPNConfiguration)(this.Configuration)).TimeoutCharToChar;

                // After a first byte that is not ':', up to FrameDetectMaxIllegalChars further
                // bytes are read with the char-to-char timeout. With a limit of 3, a run of other
                // bytes throws after four bytes have been consumed in total.
                for (int i = 1; i <= ((BeltevoProtocolWithPNConfiguration)(this.Configuration)).FrameDetectMaxIllegalChars; i++)
                {
                    // while char is not frame detect  
                    if (this.ReadByte(mem, responseTimeout, DevCommErrorEnum.DevNotRespondFrameDetectCharToCharTimeouted) == 58)
                        return;
                }

                throw DevCommException.Create(DevCommErrorEnum.DevNotRespondFrameDetectTooManyIllegallCharsArrived);
            }
        }

        /// <summary>
        /// Same wrapping as in InternalSend: DevCommException passes through, and other parse
        /// exceptions become BadResponseParsePacketErrorNotSpecified.
        /// </summary>
        PacketBuilderResultEnum ParsePacketWithCommExcCatching(PacketBuilder packetBuilder, Packet packet)
        {
            try
            {
                return packetBuilder.ParsePacket(packet);
            }
            catch (DevCommException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw DevCommException.Create(e, DevCommErrorEnum.BadResponseParsePacketErrorNotSpecified);
            }
        }

        /// <summary>
        /// Copies the request packet's number, assigned in InternalSend, into the response so that
        /// InternalReceive can compare against it. It therefore has to run after sending and before
        /// receiving.
        /// </summary>
        public override void AfterSendHandler(Request request, Response response)
        {
            if (!(request is BeltevoProtocolWithPNRequest))
            {
                throw new ArgumentException("Request must be of BeltevoProtocolWithPNRequest type.");
            }
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("Request must be of BeltevoProtocolWithPNResponse type.");
            }

            ((BeltevoProtocolWithPNResponse)response).RequestPacketNumber =
                ((BeltevoProtocolWithPNPacket)((BeltevoProtocolWithPNRequest)request).Packet).PacketNumber;
        }

        /// <summary>
        /// A repeat is allowed only when the response enables repeats and its code list is either
        /// empty (any device error code) or contains the received code. With codes {138, 130}, code
        /// 130 repeats and code 5 does not.
        /// </summary>
        public override bool CanRepeatAfterDeviceRespondedError(Response response, DevCommException ex)
        {
            base.CanRepeatAfterDeviceRespondedError(response, ex);
            return response.RepeatAttemptIfErrorResponseDetected &&
                (!response.ErrorResponseRepeatForResponseCodes.Any() ||
                 response.ErrorResponseRepeatForResponseCodes.Any(x => x == ex.DeviceErrorResponseCode));
        }
        /// <summary>
        /// Error replies pass here and are left to CheckDeviceResponsedError. Any other reply must
        /// carry the expected command code and sub-address, and a data length equal to
        /// ExpectedDataLength or to one of AlternativeExpectedDataLengths; otherwise
        /// UnexpectedResponse is thrown.
        /// </summary>
        public override void CheckIfResponseExpected(Response response)
        {
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("BeltevoProtocolWithPN.CheckIfResponseExpected parameter response must be of type BeltevoProtocolWithPNResponse.");
            }
            if (((BeltevoProtocolWithPNResponse)response).IsError)
            {
                // error response
                return;
            }

            // Set to true when the reply matches; the exception below is thrown while it stays
            // false.
            bool wrongResponse = false;
            BeltevoProtocolWithPNResponse localResponse = (BeltevoProtocolWithPNResponse)response;

            if ((localResponse.PacketWithPN.CommandCode == localResponse.ExpectedCmdCode) &&
                (localResponse.PacketWithPN.SubAddress.SequenceEqual(localResponse.ExpectedSubAddress)))
            {
                if (localResponse.PacketWithPN.Data.Length == localResponse.ExpectedDataLength)
                {
                    wrongResponse = true;
                }
                else if (localResponse.AlternativeExpectedDataLengths != null)
                {
                    int i = 0;
                    // Stops at the first alternative length that equals the reply's data length.
                    while (i < localResponse.AlternativeExpectedDataLengths.Length && !wrongResponse)
                    {
                        if (localResponse.PacketWithPN.Data.Length == localResponse.AlternativeExpectedDataLengths[i])
                        {
                            wrongResponse = true;
                        }
                        i++;
                    }
                }
            }

            if (wrongResponse == false)
            {
                throw DevCommException.Create(DevCommErrorEnum.UnexpectedResponse);
            }
        }
        /// <summary>
        /// Does nothing when PerformErrorResponseCheck is off. Otherwise an error reply becomes a
        /// DevCommException carrying the device's error byte and DevTypeForDevErrorResponse.
        /// </summary>
        public override void CheckDeviceResponsedError(Response response)
        {
            if (!response.PerformErrorResponseCheck)
            {
                return;
            }
            if (!(response is BeltevoProtocolWithPNResponse))
            {
                throw new ArgumentException("BeltevoProtocolWithPN.CheckDeviceResponsedError parameter response must be of type BeltevoProtocolWithPNResponse.");
            }

            BeltevoProtocolWithPNResponse pnResponse = (BeltevoProtocolWithPNResponse)response;
            if (pnResponse.IsError)
            {
                throw DevCommException.CreateErrorResponse(pnResponse.Error, this.DevTypeForDevErrorResponse);
            }
        }
        /// <summary>
        /// Device type attached to error-reply exceptions; each concrete protocol supplies its own.
        /// </summary>
        public abstract DevType DevTypeForDevErrorResponse { get; }

    }
}
