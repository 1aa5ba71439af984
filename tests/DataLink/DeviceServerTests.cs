using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DeviceStandIn;
using Melvitia.CommunicationLibrary;
using Melvitia.CommunicationLibrary.Configurations;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibrary.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.CommunicationLibraryCommon.Protocols;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols;
using Melvitia.DataLinkCommon;
using Melvitia.DataLinkCommunication;
using Melvitia.Threading;
using Melvitia.Tests.CommService;
using Xunit;

namespace Melvitia.Tests.DataLink
{
    /// <summary>
    /// The DataLink tunnel (035) on loopback: the device stand-in connects in to DeviceServer, and a
    /// Controller on the program port it is given talks to the device through the tunnel.
    /// </summary>
    public class DeviceServerTests
    {
        /// <summary>
        /// Puts each letter the server sends into a blocking collection, so the test thread can
        /// wait for one with a timeout instead of polling.
        /// </summary>
        private class Letters : ILetterConsumer
        {
            public readonly BlockingCollection<Letter> Got = new BlockingCollection<Letter>();

            public void ConsumeLetter(Letter letter)
            {
                Got.Add(letter);
            }
        }

        /// <summary>
        /// Probes a loopback port with a throwaway TcpClient. It returns true if a listener
        /// accepted the connection and false on a SocketException such as a refusal.
        /// </summary>
        private static bool CanConnect(int port)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    client.Connect(IPAddress.Loopback, port);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        [Fact]
        public void TunnelPassesAPingAndClosesWhenTheDeviceLeaves()
        {
            DataLinkConfig.Instance.DeviceServerPort = CommServiceFixture.FreePort();
            // From and To get the same free port, so the range holds one port and the program
            // server can only open that one, as asserted below.
            DataLinkConfig.Instance.ProgramServerPortRangeFrom = DataLinkConfig.Instance.ProgramServerPortRangeTo = CommServiceFixture.FreePort();
            var letters = new Letters();
            var server = new DeviceServer(letters);
            var device = new MultiloggerStandIn();
            device.Image.SerialNumber = 20261218;
            server.Start();
            try
            {
                // Failed attempts with i from 0 to 49 are caught and retried after 100 ms. At i
                // equal to 50 the filter no longer matches, so the SocketException fails the test
                // after about five seconds.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        device.ConnectTo("127.0.0.1", DataLinkConfig.Instance.DeviceServerPort);
                        break;
                    }
                    catch (SocketException) when (i < 50)
                    {
                        Thread.Sleep(100); // the server thread is not listening yet
                    }
                }
                Letter letter;
                // Waits up to 5000 ms for the server's first letter. The cast below throws if that
                // letter is not a DeviceConnectedLetter.
                Assert.True(letters.Got.TryTake(out letter, 5000));
                int programPort = ((DeviceConnectedLetter)letter).ProgramServerEndpoint.Port;
                Assert.Equal(DataLinkConfig.Instance.ProgramServerPortRangeFrom, programPort);

                var ident = new MultiLoggerIdent
                {
                    ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = programPort },
                    ProtocolType = ProtocolTypesEnum.Multilogger
                };
                // GeneralCommand fills this with the device's reply, which the assertion below
                // reads through PacketWithPN.
                var response = new MultiloggerProtocolResponse { ExpectedCmdCode = 1, ExpectedDataLength = 56 };
                using (var controller = new Controller(ident.ConnIdent, CommunicationConf.Instance))
                {
                    controller.GeneralCommand(ident, new MultiloggerProtocolRequest(BeltevoProtoConsts.SENDER_IDENTIFY_DEVICE, 1,
                        BeltevoProtoConsts.ADDRESS_ZERO, new byte[0], MultiloggerProtocolCmdGroupEnum.Standard), response);
                }
                Assert.Equal(new byte[] { 0x20, 0x26, 0x12, 0x18 }, response.PacketWithPN.Data.Skip(32).Take(4).ToArray());

                // the device leaves: its tunnel ends and the program port closes
                device.Dispose();
                // Polls at most 50 times, 100 ms apart, while the program port still accepts
                // connections, then requires it to be closed.
                for (int i = 0; i < 50 && CanConnect(programPort); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.False(CanConnect(programPort));
            }
            finally
            {
                device.Dispose();
                server.Terminate();
                server.Join();
            }
        }

        [Fact]
        public void ProgramPortSkipsAPortThatAnotherProcessHolds()
        {
            // Port 0 lets the system pick a free port, and the started listener holds it for the
            // whole test.
            var busy = new TcpListener(IPAddress.Loopback, 0);
            busy.Start();
            int busyPort = ((IPEndPoint)busy.LocalEndpoint).Port;
            DataLinkConfig.Instance.DeviceServerPort = CommServiceFixture.FreePort();
            DataLinkConfig.Instance.ProgramServerPortRangeFrom = busyPort;
            // The range runs from the held port to two above it. The server cannot bind the first
            // port in the range and has to take a later one.
            DataLinkConfig.Instance.ProgramServerPortRangeTo = busyPort + 2;
            var letters = new Letters();
            var server = new DeviceServer(letters);
            var device = new MultiloggerStandIn();
            server.Start();
            try
            {
                // The connect is passed to DataLinkServiceTests.WaitFor with a five-second limit,
                // and its result must not be null.
                Assert.NotNull(DataLinkServiceTests.WaitFor(() => device.ConnectTo("127.0.0.1", DataLinkConfig.Instance.DeviceServerPort), TimeSpan.FromSeconds(5)));
                Letter letter;
                Assert.True(letters.Got.TryTake(out letter, 5000));
                Assert.NotEqual(busyPort, ((DeviceConnectedLetter)letter).ProgramServerEndpoint.Port);
            }
            finally
            {
                device.Dispose();
                server.Terminate();
                server.Join();
                busy.Stop();
            }
        }
    }
}
