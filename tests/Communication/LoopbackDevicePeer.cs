using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols;

namespace Melvitia.Tests.Communication
{
    /// <summary>
    /// A minimal device on 127.0.0.1 for the tests: accepts connections one after another and
    /// answers each request with what the test's handler returns (nothing when it returns null).
    /// </summary>
    internal sealed class LoopbackDevicePeer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly Thread thread;
        private readonly Func<Stream, byte[]> readRequest;
        private readonly Func<byte[], byte[]> answer;
        private volatile bool stopping;

        public List<byte[]> Requests { get; } = new List<byte[]>();

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        private LoopbackDevicePeer(Func<Stream, byte[]> readRequest, Func<byte[], byte[]> answer)
        {
            this.readRequest = readRequest;
            this.answer = answer;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Speaks Beltevo frames: the handler gets the decoded request packet and returns the raw reply
        /// packet (CRC included), which goes out COBS encoded after ':'.
        /// </summary>
        public static LoopbackDevicePeer Beltevo(Func<byte[], byte[]> rawReply)
        {
            return new LoopbackDevicePeer(ReadBeltevoFrame, req =>
            {
                byte[] reply = rawReply(req);
                return reply == null ? null : COBSCodec.EncodeAndPrependFrameDetect(reply);
            });
        }

        /// <summary>
        /// Reads fixed-size requests and answers with the bytes the handler returns.
        /// </summary>
        public static LoopbackDevicePeer Raw(int requestLength, Func<byte[], byte[]> reply)
        {
            return new LoopbackDevicePeer(s => ReadExactly(s, requestLength), reply);
        }

        /// <summary>
        /// Raw Beltevo packet: sender, PN, cmd, subaddress, data length (big-endian), data, CRC16 (big-endian)
        /// </summary>
        public static byte[] Packet(byte sender, byte pn, byte cmd, byte[] subAddr, byte[] data)
        {
            return new DeviceStandIn.BeltevoFrame { Sender = sender, PacketNumber = pn, CommandCode = cmd, SubAddress = subAddr, Data = data }.ToRawPacket();
        }

        private void Run()
        {
            while (!stopping)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }

                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    try
                    {
                        while (!stopping)
                        {
                            byte[] request = readRequest(stream);
                            lock (Requests)
                            {
                                Requests.Add(request);
                            }

                            byte[] reply = answer(request);
                            if (reply != null)
                            {
                                Thread.Sleep(20); // the first polls of the reader find nothing yet
                                stream.Write(reply, 0, reply.Length);
                            }
                        }
                    }
                    catch (IOException)
                    {
                        // the library closed the connection (reset of communication)
                    }
                }
            }
        }

        private static byte[] ReadBeltevoFrame(Stream s)
        {
            while (ReadExactly(s, 1)[0] != COBSCodec.FRAME_DETECT)
            {
            }

            List<byte> encoded = new List<byte>();
            while (true)
            {
                encoded.Add(ReadExactly(s, 1)[0]);
                if (encoded.Count < 10)
                {
                    continue;
                }

                COBSCodec.Decode(encoded.ToArray(), 0, (uint)encoded.Count, out byte[] raw);
                if (raw.Length >= 9 && raw.Length >= 9 + (raw[7] << 8 | raw[8]) + 2)
                {
                    return raw;
                }
            }
        }

        private static byte[] ReadExactly(Stream s, int count)
        {
            byte[] buf = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = s.Read(buf, read, count - read);
                if (n == 0)
                {
                    throw new IOException("closed");
                }

                read += n;
            }

            return buf;
        }

        public void Dispose()
        {
            stopping = true;
            listener.Stop();
        }
    }
}
