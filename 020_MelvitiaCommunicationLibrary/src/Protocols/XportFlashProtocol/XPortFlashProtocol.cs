/*
 * Sends flash-memory requests to an XPort module and reads back the fixed-shape reply for each.
 * AfterSendHandler copies the request's job and area onto the response, and InternalReceive uses
 * those two values to decide what to expect. A reset gets nothing, a write gets a four-byte
 * header, and a read gets a header followed by the area's full contents. The header must match a
 * reply mask with the area number in its low nibble, or the reply is rejected before any data is
 * read.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Text;
using UsbHid;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.PhysicalLayer;
using Melvitia.Exceptions;
using Melvitia.ServiceUtils;
using System.IO;
using Melvitia.CommunicationLibraryCommon.Protocols.XPortFlashProtocol;
using Melvitia.StringUtils;

namespace Melvitia.CommunicationLibrary.Protocols.XportFlashProtocol
{

    public class XPortFlashProtocol : Protocol
    {
        public XPortFlashProtocol(Communication communication, ProtocolConfigration configuration)
            : base(communication, configuration)
        {
            // InternalSend relies on this builder to fill packet.RawPacket before the bytes are
            // written.
            this.packetBuilder = new XPortFlashPacketBuilder();
        }

        protected override Type GetProtocolConfigurationType()
        {
            return typeof(XPortFlashProtocolConfiguration);
        }

       
        protected override void InternalSend(Request request)
        {
            if (!(request is XPortFlashProtocolRequest))
            {
                throw new ArgumentException("request must be of XPortFlashProtocolRequest type");
            }
            XPortFlashRequestPacket packet = (request as XPortFlashProtocolRequest).Packet;
            // Any build failure other than a DevCommException is rewrapped as a SendRequestFailedBuildPacketErrorNotSpecified
            // error, while a DevCommException passes through unchanged; in both cases nothing is
            // written to the link.
            try
            {
                this.packetBuilder.BuildPacket(packet);
                CommunicationLog.Append(LogTypeEnum.Debug, new StringBuilder().AppendLine("XPortFlashProtocol.InternalSend, After packet build")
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

            // The whole RawPacket is written, so its length is whatever the builder produced.
            this.comm.Write(packet.RawPacket, 0, packet.RawPacket.Length);
        }

        protected override void InternalReceive(Response response)
        {
            if (!(response is XPortFlashProtocolResponse))
            {
                throw new ArgumentException("response must be of XPortFlashProtocolResponse type");
            }
            XPortFlashProtocolResponse resp = response as XPortFlashProtocolResponse;
            XPortFlashResponsePacket pkt = resp.Packet;

            // A reset is not answered here, so reading stops at once and Header and Data keep
            // their earlier values.
            if(resp.RequestJob == Job.Reset)
            {
                return;
            }

            using(MemoryStream mem = new MemoryStream())
            {
                
                pkt.Header = new byte[4];

                // Only the first header byte waits for the first-character timeout; the other
                // three use the character-to-character timeout.
                pkt.Header[0] = ReadByte(mem, (Configuration as XPortFlashProtocolConfiguration).FirstCharToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                for (int i = 1; i < 4; i++)
                {
                    pkt.Header[i] = ReadByte(mem, (Configuration as XPortFlashProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                }

                byte[] expectedHeader = new byte[4];
                switch (resp.RequestJob)
                {
                    case Job.Read:
                        Array.Copy(Consts.READ_HEADER_REPLY_MASK, expectedHeader, 4);
                        // Keeps the mask's high nibble and puts the area number in the low nibble;
                        // for example, a mask byte 0x50 with area number 3 gives 0x53.
                        expectedHeader[3] = (byte)((expectedHeader[3] & 0xF0) | AreaHelper.AreaToNumber(resp.RequestArea));
                        break;
                    case Job.Write:
                        Array.Copy(Consts.WRITE_HEADER_REPLY_MASK, expectedHeader, 4);
                        expectedHeader[3] = (byte)((expectedHeader[3] & 0xF0) | AreaHelper.AreaToNumber(resp.RequestArea));
                        break;
                    default:
                        break;
                }

                // Any mismatch, including a reply for a different area, is reported as a
                // BadResponseCRC error.
                if(!expectedHeader.SequenceEqual(pkt.Header))
                {
                    throw DevCommException.Create(DevCommErrorEnum.BadResponseCRC);
                }

                if(resp.RequestJob == Job.Read)
                {
                    // A read reply carries exactly the area's length from AREA_LENS and nothing is
                    // read after it; a write reply ends after the header.
                    int length = Consts.AREA_LENS[resp.RequestArea];
                    pkt.Data = new byte[length];

                    for (int i = 0; i < length; i++)
                    {
                        pkt.Data[i] = ReadByte(mem, (Configuration as XPortFlashProtocolConfiguration).ChartToCharTimeout, DevCommErrorEnum.DevNotRespondTimeouted);
                    }
                }
            }

        }

        /// <summary>
        /// Must run between send and receive, because without it InternalReceive sees the default
        /// Job and Area values and expects the wrong reply shape.
        /// </summary>
        public override void AfterSendHandler(Request request, Response response)
        {

            if (!(request is XPortFlashProtocolRequest))
            {
                throw new ArgumentException("Request must be of XPortFlashProtocolRequest type.");
            }
            if (!(response is XPortFlashProtocolResponse))
            {
                throw new ArgumentException("Request must be of XPortFlashProtocolResponse type.");
            }

            XPortFlashProtocolRequest req = request as XPortFlashProtocolRequest;

            (response as XPortFlashProtocolResponse).RequestJob = req.Packet.Job;
            (response as XPortFlashProtocolResponse).RequestArea = req.Packet.Area;

        }

      
    }
}
