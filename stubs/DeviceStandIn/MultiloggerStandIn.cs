/*
 * Stand-in device (stubs/, not shipped): a plain Multilogger reached over TCP, as the communication
 * library's ConnectionIdentTCPIP reaches one through its XPort LAN module. It either listens on
 * 127.0.0.1 (Listen) or connects out to a DataLink device server (ConnectTo), reads Beltevo request
 * frames and answers each from its MultiloggerImage: reply sender 4, the request's packet number, CRC.
 * A device refusal is an error reply (cmd 0x00, one data byte: 0x8A rejected, 0x82 device error).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;

namespace DeviceStandIn
{
    public class MultiloggerStandIn : IDisposable
    {
        public const byte SENDER_MULTILOGGER = 4;
        public const byte ERR_DEVICE = 0x82;
        public const byte ERR_REJECTED = 0x8A;

        public readonly MultiloggerImage Image = new MultiloggerImage();
        /// <summary>Requests answered so far.</summary>
        public int RequestCount;
        /// <summary>Connections ended so far (closed by the peer, or by this stand-in).</summary>
        public int ConnectionsEnded;

        private TcpListener listener;
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private volatile bool stopped;

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>Listens on 127.0.0.1 (port 0: any free port) and serves each connection.</summary>
        public MultiloggerStandIn Listen(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            StartThread(() =>
            {
                while (!stopped)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; } // stopped
                    StartThread(() => Serve(client));
                }
            });
            return this;
        }

        /// <summary>Connects out to a device server (the DataLink tunnel) and serves that connection.</summary>
        public MultiloggerStandIn ConnectTo(string host, int port)
        {
            var client = new TcpClient();
            client.Connect(host, port);
            StartThread(() => Serve(client));
            return this;
        }

        private static void StartThread(ThreadStart body)
        {
            new Thread(body) { IsBackground = true, Name = "DeviceStandIn" }.Start();
        }

        private void Serve(TcpClient client)
        {
            lock (clients) clients.Add(client);
            var buffer = new List<byte>();
            var chunk = new byte[4096];
            try
            {
                NetworkStream stream = client.GetStream();
                int n;
                while (!stopped && (n = stream.Read(chunk, 0, chunk.Length)) > 0)
                {
                    for (int i = 0; i < n; i++) buffer.Add(chunk[i]);
                    BeltevoFrame request;
                    while (true)
                    {
                        try { request = BeltevoFrame.TryTake(buffer); }
                        catch (FormatException) { continue; } // a damaged request gets no reply
                        if (request == null) break;
                        byte[] reply = Answer(request).Encode();
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception) { } // the connection ends: closed by the peer, or this stand-in stopped
            finally
            {
                client.Close();
                lock (clients) clients.Remove(client);
                Interlocked.Increment(ref ConnectionsEnded);
            }
        }

        /// <summary>Works one request against the image and builds the reply.</summary>
        public BeltevoFrame Answer(BeltevoFrame rq)
        {
            lock (Image)
            {
                Interlocked.Increment(ref RequestCount);
                var reply = new BeltevoFrame { Sender = SENDER_MULTILOGGER, PacketNumber = rq.PacketNumber };
                byte error = Work(rq, reply);
                if (error != 0)
                {
                    reply.CommandCode = 0x00;
                    reply.SubAddress = new byte[4];
                    reply.Data = new[] { error };
                }
                return reply;
            }
        }

        private byte Ok(BeltevoFrame reply)
        {
            reply.CommandCode = 0x10;
            reply.Data = Image.StateWord(Image.AState);
            return 0;
        }

        private static byte Same(BeltevoFrame rq, BeltevoFrame reply, byte[] data)
        {
            reply.CommandCode = rq.CommandCode;
            reply.SubAddress = (byte[])rq.SubAddress.Clone();
            reply.Data = data;
            return 0;
        }

        private byte Work(BeltevoFrame rq, BeltevoFrame reply)
        {
            MultiloggerImage m = Image;
            byte[] a = rq.SubAddress;
            uint address = (uint)(a[0] << 24 | a[1] << 16 | a[2] << 8 | a[3]);
            int eepromAddr = a[2] << 8 | a[3];
            bool pcSetup = (m.SetupAct & MultiloggerImage.SETUP_PC) != 0;
            switch (rq.CommandCode)
            {
                case 0x01: // start communication (ping)
                    return Same(rq, reply, m.PingData());

                case 0x06: // reset: ends a setup
                    m.SetupAct = 0;
                    return Ok(reply);

                case 0x11: // current measured data
                    return Same(rq, reply, (byte[])m.MeasuredData.Clone());

                case 0x20: // current device states
                    return Same(rq, reply, m.DevStatesData());

                case 0x13: // read an address area
                    if (rq.Data.Length > 0 && rq.Data[0] == MultiloggerImage.READ_FLASH_PAGE)
                    {
                        if (address % MultiloggerImage.DATAFLASH_PAGE_LENGTH != 0 || address >= m.DataFlash.Length) return ERR_DEVICE;
                        var page = new byte[MultiloggerImage.DATAFLASH_PAGE_LENGTH];
                        Array.Copy(m.DataFlash, address, page, 0, page.Length);
                        return Same(rq, reply, page);
                    }
                    if (a[0] == MultiloggerImage.AREA_EEPROM)
                    {
                        var bytes = new byte[256];
                        for (int i = 0; i < bytes.Length; i++) bytes[i] = m.Eeprom[(eepromAddr + i) & 0xFFFF];
                        return Same(rq, reply, bytes);
                    }
                    if (a.SequenceEqual(Consts.ADDRESS_RTC)) return Same(rq, reply, m.RtcData());
                    if (a.SequenceEqual(Consts.ADDRESS_RECORD_POINTER)) return Same(rq, reply, m.RecordPointerData());
                    if (a.SequenceEqual(Consts.ADDRESS_DEVICE_INFO)) return Same(rq, reply, m.DeviceInfoData());
                    return ERR_DEVICE;

                case 0x14: // write an address area
                    if (a[0] == MultiloggerImage.AREA_EEPROM)
                    {
                        if (!pcSetup) return ERR_REJECTED;
                        if (eepromAddr + rq.Data.Length > MultiloggerImage.EEPROM_LENGTH) return ERR_DEVICE;
                        Array.Copy(rq.Data, 0, m.Eeprom, eepromAddr, rq.Data.Length);
                        m.ConfWrittenInSetup = true;
                        return Ok(reply);
                    }
                    if (a.SequenceEqual(Consts.ADDRESS_RTC) && rq.Data.Length >= 7)
                    {
                        try { m.WriteRtc(rq.Data); }
                        catch (ArgumentOutOfRangeException) { return ERR_DEVICE; }
                        return Ok(reply);
                    }
                    return ERR_DEVICE;

                case 0x1A: // erase the data memory
                    if ((m.SetupAct & MultiloggerImage.SETUP_KEYBOARD) != 0) return ERR_REJECTED;
                    m.EraseDataFlash();
                    m.SetupAct = 0;
                    return Ok(reply);

                case 0x19: // deactivate alarms: sub-address 0 all, 1 only with the right PIN
                    uint pin = 0;
                    foreach (byte b in rq.Data) pin = pin << 8 | b;
                    if (a[3] == 1 && pin != m.DeactivationPin) return ERR_REJECTED;
                    m.Alarm1 = 0;
                    m.Alarm2 = 0;
                    return Ok(reply);

                case 0x1D: // clear counters and min/max: sub-address 0 all, 1 channels in the data mask
                    ushort mask = a[3] == 1 && rq.Data.Length >= 2 ? (ushort)(rq.Data[0] << 8 | rq.Data[1]) : (ushort)0xFFFF;
                    for (int ch = 0; ch < m.MinMaxClearTimes.Length; ch++)
                        if ((mask & (1 << ch)) != 0) m.MinMaxClearTimes[ch] = m.Now;
                    return Ok(reply);

                case 0x1C: // set setup act
                    if (rq.Data.Length < 1) return ERR_DEVICE;
                    if ((m.SetupAct & MultiloggerImage.SETUP_KEYBOARD) != 0) return ERR_REJECTED;
                    switch (rq.Data[0])
                    {
                        case 0: if (!pcSetup) m.ConfWrittenInSetup = false; m.SetupAct |= MultiloggerImage.SETUP_PC; break; // again: kept
                        case 1: m.SetupAct &= unchecked((byte)~MultiloggerImage.SETUP_PC); break;
                        case 2:
                            if (!pcSetup) return ERR_REJECTED;
                            if (m.ConfWrittenInSetup)
                                m.Eeprom[MultiloggerImage.NCONF_POS] = MultiloggerImage.ToBcd(MultiloggerImage.FromBcd(m.NConf) % 99 + 1);
                            m.SetupAct &= unchecked((byte)~MultiloggerImage.SETUP_PC);
                            break;
                        case 9: m.SetupAct |= MultiloggerImage.SETUP_RECORD_READ; break;
                        case 10: m.SetupAct &= unchecked((byte)~MultiloggerImage.SETUP_RECORD_READ); break;
                        default: return ERR_DEVICE;
                    }
                    return Ok(reply);
            }
            return ERR_REJECTED;
        }

        public void Dispose()
        {
            stopped = true;
            if (listener != null) listener.Stop();
            lock (clients)
            {
                foreach (var c in clients.ToArray()) c.Close();
            }
        }
    }
}
