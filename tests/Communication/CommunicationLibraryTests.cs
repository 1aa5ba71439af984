/*
 * Exercises the communication library's Controller against a LoopbackDevicePeer whose handler
 * builds each reply from the request. Each test sends one command through GeneralCommand, then
 * checks the parsed response or the DevCommException thrown, together with the requests the peer
 * recorded; their count shows how many attempts the library made. Further tests cover the
 * interface check of GeneralCommand, IntfEqualityComparer, and COBS framing and partial decoding.
 */
using System;
using System.Linq;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibrary.Protocols.RSLoggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.Exceptions;
using Xunit;

namespace Melvitia.Tests.Communication
{
    public class CommunicationLibraryTests
    {
        /// <summary>
        /// Sender codes placed in byte 0 of a Beltevo packet: one for requests from the PC and one
        /// for replies from the Multilogger.
        /// </summary>
        private const byte SENDER_PC_MULTILOGGER = 3;
        private const byte SENDER_MULTILOGGER = 4;

        private static MultiLoggerIdent MultiloggerAt(int port)
        {
            return new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = port } };
        }

        /// <summary>
        /// Reads 16 bytes of memory the way callers do: command 0x13 at a subaddress, expecting a
        /// reply with the same command code and subaddress.
        /// </summary>
        private static MultiloggerProtocolResponse ReadMemory(int port, byte[] address)
        {
            MultiLoggerIdent ident = MultiloggerAt(port);
            // The single data byte 0x10 asks for 16 bytes, which matches ExpectedDataLength on the
            // response.
            var request = new MultiloggerProtocolRequest(SENDER_PC_MULTILOGGER, 0x13, address, new byte[] { 0x10 }, MultiloggerProtocolCmdGroupEnum.Standard);
            var response = new MultiloggerProtocolResponse { ExpectedCmdCode = 0x13, ExpectedSubAddress = address, ExpectedDataLength = 16 };

            // A Controller is created and disposed for each call, so every read opens its own
            // connection.
            using (var controller = new Controller(ident.ConnIdent, CommunicationConf.Instance))
            {
                controller.GeneralCommand(ident, request, response);
            }

            return response;
        }

        [Fact]
        public void GeneralCommandReadsMemoryFromADeviceOnLoopbackTcp()
        {
            byte[] memory = Enumerable.Range(0, 256).Select(i => (byte)(i * 7)).ToArray();
            memory[0x23] = 0x3A; // ':' inside the data must survive the framing
            memory[0x24] = 0x00;

            using (var peer = LoopbackDevicePeer.Beltevo(req =>
            {
                // In the decoded request, byte 6 is the last subaddress byte and byte 9 is the
                // first data byte. The handler uses them as offset and count, and echoes the
                // packet number and subaddress.
                int addr = req[6];
                return LoopbackDevicePeer.Packet(SENDER_MULTILOGGER, req[1], 0x13, req.Skip(3).Take(4).ToArray(), memory.Skip(addr).Take(req[9]).ToArray());
            }))
            {
                // Reading at 0x20 returns bytes 0x20 to 0x2F, so the reply includes the ':' at
                // 0x23 and the zero at 0x24.
                var response = ReadMemory(peer.Port, new byte[] { 0, 0, 0, 0x20 });

                Assert.Equal(memory.Skip(0x20).Take(16).ToArray(), response.PacketWithPN.Data);
                byte[] request = peer.Requests.Single();
                // Bytes 7 and 8 are the big-endian data length, here 1.
                Assert.Equal(new byte[] { SENDER_PC_MULTILOGGER, response.RequestPacketNumber, 0x13, 0, 0, 0, 0x20, 0, 1, 0x10 }, request.Take(10).ToArray());
            }
        }

        [Fact]
        public void DeviceErrorReplyEndsInDeviceRespondedErrorRepeatedOnlyForListedCodes()
        {
            // A device error of 0x85 must end after one request, while 0x82 is tried three times.
            foreach (var (code, expectedAttempts) in new[] { ((byte)0x85, 1), ((byte)0x82, 3) })
            {
                // Each reply uses command code 0x00 and carries the error code as its only data
                // byte.
                using (var peer = LoopbackDevicePeer.Beltevo(req => LoopbackDevicePeer.Packet(SENDER_MULTILOGGER, req[1], 0x00, new byte[4], new[] { code })))
                {
                    var ex = Assert.Throws<DevCommException>(() => ReadMemory(peer.Port, new byte[4]));

                    Assert.Equal(DevCommErrorEnum.DeviceRespondedError, ex.Error);
                    Assert.Equal(code, ex.DeviceErrorResponseCode);
                    Assert.Equal(Melvitia.Types.DevType.Multilogger, ex.DeviceErrorResponseCodeDevType);
                    Assert.Equal(expectedAttempts, peer.Requests.Count);
                }
            }
        }

        [Fact]
        public void ReplyWithBadCrcEndsInBadResponseCrcAfterAllAttempts()
        {
            using (var peer = LoopbackDevicePeer.Beltevo(req =>
            {
                byte[] reply = LoopbackDevicePeer.Packet(SENDER_MULTILOGGER, req[1], 0x13, req.Skip(3).Take(4).ToArray(), new byte[16]);
                // Flips the low bit of the last byte, which is the low byte of the big-endian CRC.
                reply[reply.Length - 1] ^= 0x01;
                return reply;
            }))
            {
                var ex = Assert.Throws<DevCommException>(() => ReadMemory(peer.Port, new byte[4]));

                Assert.Equal(DevCommErrorEnum.BadResponseCRC, ex.Error);
                // Three recorded requests mean the library tried three times before giving up.
                Assert.Equal(3, peer.Requests.Count);
            }
        }

        [Fact]
        public void RsLoggerEraseWhoseSecondReplyIsAnErrorEndsInDeviceRespondedError()
        {
            // RSLogger: request [cmd, b1, b2, b3, sum]; replies [cmd, status, sum]. Erase (6) is answered
            // with DataMemEmpty, then the second reply here carries status 4 (command error).
            using (var peer = LoopbackDevicePeer.Raw(5, req => new byte[] { 6, 1, 7, 6, 4, 10 }))
            {
                // RSLogger requests are read as fixed 5-byte blocks by the Raw peer.
                var ident = new RSLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = peer.Port } };

                using (var controller = new Controller(ident.ConnIdent, CommunicationConf.Instance))
                {
                    var ex = Assert.Throws<DevCommException>(() => controller.GeneralCommand(ident, new RSLoggerProtocolRequest(6, 0xFF, 0xFF, 0xFF), new RSLoggerProtocolResponse()));

                    Assert.Equal(DevCommErrorEnum.DeviceRespondedError, ex.Error);
                    Assert.Equal(4, ex.DeviceErrorResponseCode);
                    // The checksum is the low byte of the sum: 6 + 3 × 0xFF = 771, and 771 mod 256
                    // = 3. The replies follow the same rule: 6 + 1 = 7 and 6 + 4 = 10.
                    Assert.Equal(new byte[] { 6, 0xFF, 0xFF, 0xFF, 0x03 }, peer.Requests.Last());
                }
            }
        }

        [Fact]
        public void GeneralCommandRefusesADeviceOnAnotherInterfaceThanTheController()
        {
            // The controller is bound to port 1 while the device is at port 2, so GeneralCommand
            // must refuse with InvalidOperationException.
            using (var controller = new Controller(new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = 1 }, CommunicationConf.Instance))
            {
                var other = MultiloggerAt(2);
                Assert.Throws<InvalidOperationException>(() => controller.GeneralCommand(other,
                    new MultiloggerProtocolRequest(SENDER_PC_MULTILOGGER, 1, new byte[4], new byte[0], MultiloggerProtocolCmdGroupEnum.Standard), new MultiloggerProtocolResponse()));
            }

            var comparer = new IntfEqualityComparer();
            // A null address does not equal a set one, and TCP and UDP idents differ even when
            // address and port match.
            Assert.False(comparer.Equals(new ConnectionIdentTCPIP { Address = null, Port = 1 }, new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = 1 }));
            Assert.False(comparer.Equals(new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = 1 }, new ConnectionIdentUDP { Address = "127.0.0.1", Port = 1 }));
        }

        [Fact]
        public void CobsFramesNeverHoldTheFrameDetectAndDecodeBackAlsoWhenCutShort()
        {
            // A fixed seed makes the random data the same on every run.
            var random = new Random(4);
            // Lengths cover empty and one-byte input, sizes on either side of 254 and 255, and a
            // length spanning several hundred bytes.
            foreach (int length in new[] { 0, 1, 11, 253, 254, 255, 600 })
            {
                byte[] raw = new byte[length];
                random.NextBytes(raw);
                for (int i = 0; i < length; i += 5)
                {
                    // Every fifth byte alternates between 0x00 and 0x3A: index 0 gets 0x00, index
                    // 5 gets 0x3A, index 10 gets 0x00. This forces both special bytes into the
                    // input.
                    raw[i] = (byte)(i % 10 == 0 ? 0x00 : 0x3A);
                }

                byte[] frame = COBSCodec.EncodeAndPrependFrameDetect(raw);

                Assert.Equal(0x3A, frame[0]);
                // The frame-detect byte may appear only at the start, so a reader can
                // resynchronise on it.
                Assert.DoesNotContain((byte)0x3A, frame.Skip(1));
                Assert.Equal(raw, COBSCodec.DecodePacket(frame));

                // the reader learns the data length from the first 10 encoded bytes after ':'
                COBSCodec.Decode(frame, 1, (uint)Math.Min(10, frame.Length - 1), out byte[] part);
                Assert.Equal(raw.Take(part.Length).ToArray(), part);
                // For inputs of 11 bytes or more, ten encoded bytes must yield at least 9 decoded
                // bytes. That is the header from which ReadBeltevoFrame in LoopbackDevicePeer
                // reads the data length at bytes 7 and 8.
                Assert.True(length < 11 || part.Length >= 9);
            }

            byte[] twoFrames = COBSCodec.EncodeAndPrependFrameDetect(new byte[] { 1, 2 }).Concat(COBSCodec.EncodeAndPrependFrameDetect(new byte[] { 3 })).ToArray();
            // Decoding two concatenated frames as one packet must throw when it reaches the second
            // ':'.
            Assert.Throws<CobsDecodeFrameDetectFoundException>(() => COBSCodec.DecodePacket(twoFrames));
        }
    }
}
