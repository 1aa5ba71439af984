/*
 * Stand-in device (stubs/, not shipped): the XPort LAN module's discovery answers on UDP 30718, worked
 * out from part 030 (FindDevice, Command0x4E): "00 00 00 F6" (search) and "00 00 00 E4"/"E6" (details)
 * get a 130-byte block - description (NUL-terminated, at 4, or at 36 for E6), MAC at 24, Ethernet
 * enabled at 81, firmware at 82..85, type at 86, TCP port little-endian at 88, serial number BCD at
 * 90; "00 00 00 4E" + serial number BCD (least significant byte first) gets, from the device with that
 * number only, serial number BCD at 4, enabled 8, type 9, firmware 11..14, port 15 (little-endian),
 * state 17, another client's IPv4 at 18. The reply code (byte 3) is the request's code + 1 (assumed:
 * 030 does not read it). It binds to the address it is given and, when a network namespace name is
 * given, first moves its own thread into that namespace (Linux setns), so a test can keep it apart
 * from the machine's real adapters.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceStandIn
{
    public class XPortDiscoveryStandIn : IDisposable
    {
        public const int PORT = 30718;
        public const int INFO_LENGTH = 130;

        public byte[] Mac = { 0x00, 0x20, 0x4A, 0x12, 0x34, 0x56 };
        /// <summary>Family 11 carries port and serial number (030 ParsePort, GetDataFromDevices).</summary>
        public byte[] Firmware = { 0x0B, 0x01, 0x00, 0x00 };
        public byte TypeByte = 0x01;
        public bool EthernetEnabled = true;
        /// <summary>TCP port the device answers on (the Multilogger stand-in's port).</summary>
        public ushort TcpPort = 10001;
        /// <summary>2: free for a TCP connection (as 014 reads it).</summary>
        public byte State = 2;
        public IPAddress OtherClient = IPAddress.Any;

        private readonly MultiloggerImage image;
        private readonly IPAddress address;
        private readonly string netns;
        private UdpClient udp;
        private volatile bool stopped;
        private readonly ManualResetEvent bound = new ManualResetEvent(false);
        private Exception startError;

        public XPortDiscoveryStandIn(MultiloggerImage image, IPAddress address, string netns = null)
        {
            this.image = image;
            this.address = address;
            this.netns = netns;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int setns(int fd, int nstype);
        private const int CLONE_NEWNET = 0x40000000;

        public XPortDiscoveryStandIn Start()
        {
            new Thread(Run) { IsBackground = true, Name = "XPortDiscoveryStandIn" }.Start();
            bound.WaitOne();
            if (startError != null) throw new InvalidOperationException("Discovery stand-in did not start", startError);
            return this;
        }

        private void Run()
        {
            try
            {
                if (netns != null)
                {
                    using (var ns = new FileStream("/var/run/netns/" + netns, FileMode.Open, FileAccess.Read))
                    {
                        if (setns((int)ns.SafeFileHandle.DangerousGetHandle(), CLONE_NEWNET) != 0)
                            throw new IOException("setns failed: " + Marshal.GetLastWin32Error());
                    }
                }
                udp = new UdpClient(new IPEndPoint(address, PORT)) { EnableBroadcast = true };
            }
            catch (Exception ex)
            {
                startError = ex;
            }
            bound.Set();
            if (startError != null) return;

            while (!stopped)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] rq;
                try { rq = udp.Receive(ref from); }
                catch (Exception) { if (stopped) return; continue; }
                if (rq.Length < 4 || rq[0] != 0 || rq[1] != 0 || rq[2] != 0) continue;
                byte[] reply = null;
                lock (image)
                {
                    switch (rq[3])
                    {
                        case 0xF6:
                        case 0xE4:
                            reply = InfoBlock(rq[3], 4);
                            break;
                        case 0xE6:
                            reply = InfoBlock(rq[3], 36);
                            break;
                        case 0x4E:
                            if (rq.Length >= 8 &&
                                MultiloggerImage.BcdToSn(new[] { rq[7], rq[6], rq[5], rq[4] }, 0) == image.SerialNumber)
                                reply = SnReply();
                            break;
                    }
                }
                try { if (reply != null) udp.Send(reply, reply.Length, from); }
                catch (Exception) { if (stopped) return; }
            }
        }

        private byte[] InfoBlock(byte code, int descrOffset)
        {
            var d = new byte[INFO_LENGTH];
            d[3] = (byte)(code + 1);
            byte[] descr = System.Text.Encoding.UTF8.GetBytes(image.Description);
            // the description ends with a NUL before the next field (the MAC at 24, or byte 81)
            int max = (descrOffset == 4 ? 24 : 81) - descrOffset - 1;
            Array.Copy(descr, 0, d, descrOffset, Math.Min(descr.Length, max));
            Array.Copy(Mac, 0, d, 24, 6);
            d[81] = (byte)(EthernetEnabled ? 1 : 0);
            Array.Copy(Firmware, 0, d, 82, 4);
            d[86] = TypeByte;
            d[88] = (byte)TcpPort;
            d[89] = (byte)(TcpPort >> 8);
            Array.Copy(MultiloggerImage.SnToBcd(image.SerialNumber), 0, d, 90, 4);
            return d;
        }

        private byte[] SnReply()
        {
            var d = new byte[24];
            d[3] = 0x4F;
            Array.Copy(MultiloggerImage.SnToBcd(image.SerialNumber), 0, d, 4, 4);
            d[8] = (byte)(EthernetEnabled ? 1 : 0);
            d[9] = TypeByte;
            Array.Copy(Firmware, 0, d, 11, 4);
            d[15] = (byte)TcpPort;
            d[16] = (byte)(TcpPort >> 8);
            d[17] = State;
            Array.Copy(OtherClient.GetAddressBytes(), 0, d, 18, 4);
            return d;
        }

        public void Dispose()
        {
            stopped = true;
            if (udp != null) udp.Close();
        }
    }
}
