/*
 * Runs the communication service in this process over net.tcp and drives it through
 * CommServiceClient, against a listening multilogger and against sockets that accept and stay
 * silent. Tests start operations by ticket, poll IsOpDone until done, read GetOpResult, then
 * cancel the ticket. Faults arrive as FaultException<CommServiceFaultDetail>, whose detail type
 * and error code are checked. The fixture is shared by the class, so host and device last for all
 * its tests, and the device's RequestCount shows whether the service talked to it.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DeviceStandIn;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.DummySearchDevice;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommService.Common.OperationThreads.WebSensor2;
using Melvitia.CommService.Wcf;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Exceptions;
using Xunit;

namespace Melvitia.Tests.CommService
{
    /// <summary>
    /// The communication service hosted on 127.0.0.1 (net.tcp on a free port), reached through
    /// 015's CommServiceClient with the binding of the tests' .config, as the programs reach it.
    /// </summary>
    public sealed class CommServiceFixture : IDisposable
    {
        public readonly ServiceHost Host;
        public readonly Uri Address;
        /// <summary>
        /// Field initializers run before the constructor body, so the device listens before the
        /// host opens.
        /// </summary>
        public readonly MultiloggerStandIn Device = new MultiloggerStandIn().Listen();

        public CommServiceFixture()
        {
            Address = new Uri(string.Format("net.tcp://127.0.0.1:{0}/CommService", FreePort()));
            Host = new ServiceHost(typeof(CommServiceWcf));
            // The binding's settings come from the configuration named tcpNoSec in the tests'
            // .config.
            Host.AddServiceEndpoint(typeof(ICommServiceWcf), new NetTcpBinding("tcpNoSec"), Address);
            Host.Open();
        }

        public CommServiceClient NewClient()
        {
            // Makes up to three attempts. A CommunicationException from Open on the first two is
            // swallowed, but on the third the filter fails and the AggregateException escapes. A
            // timeout on attempt 1 leads to Abort, 1 < 3 passes and the loop goes on; a timeout on
            // the third fails the assertion.
            for (int attempt = 1; ; attempt++)
            {
                var client = new CommServiceClient();
                client.Endpoint.Address = new EndpointAddress(Address);
                // On a busy machine Mono's net.tcp listener now and then resets a connection it has just accepted, or
                // misses it until the next one comes while the client waits for the session's answer without a timeout
                var open = Task.Run(() => client.Open());
                try
                {
                    if (open.Wait(TimeSpan.FromSeconds(10))) return client;
                }
                catch (AggregateException e) when (e.InnerException is CommunicationException && attempt < 3) { }
                // Reached after a timeout or a swallowed fault, so the channel is aborted rather
                // than closed.
                client.Abort();
                Assert.True(attempt < 3, "the communication service took no connection");
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick a free port, and the listener is stopped at once so the
            // host can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            Host.Close();   // Abort gives Mono's dispatcher loop no time to end: it then signals a closed handle and the process dies
            Device.Dispose();
        }
    }

    [Collection(Autodownloader.CommServiceAtConfigAddress.NAME)]   // its classes open their hosts one after another
    public class CommServiceTests : IClassFixture<CommServiceFixture>
    {
        private readonly CommServiceFixture fx;

        public CommServiceTests(CommServiceFixture fx)
        {
            this.fx = fx;
        }

        private static DeviceIdent Multilogger(int port, int? sn = null)
        {
            return new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = port }, SerialNumber = sn };
        }

        /// <summary>
        /// Polls every 50 ms for at most 30 seconds. A fault raised by IsOpDone or GetOpResult
        /// passes through to the caller, which the Fault helper relies on.
        /// </summary>
        internal static OpResponseData WaitResult(CommServiceClient client, uint ticket)
        {
            double progress;
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!client.IsOpDone(ticket, out progress))
            {
                Assert.True(DateTime.Now < end, "operation not done in time");
                Thread.Sleep(50);
            }
            return client.GetOpResult(ticket);
        }

        private static TDetail Fault<TDetail>(Action call) where TDetail : CommServiceFaultDetail
        {
            // Assert.Throws requires exactly FaultException<CommServiceFaultDetail>, not a
            // subtype. The detail's runtime type must then be TDetail, and the detail is returned
            // so its error code can be checked.
            var fault = Assert.Throws<FaultException<CommServiceFaultDetail>>(call);
            return Assert.IsType<TDetail>(fault.Detail);
        }

        /// <summary>A device that takes the connection and never answers.</summary>
        private static TcpListener SilentDevice()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // Accepted connections are never read or written. Stop makes AcceptTcpClient throw
            // SocketException, which ends this background thread.
            new Thread(() => { try { while (true) l.AcceptTcpClient(); } catch (SocketException) { } }) { IsBackground = true }.Start();
            return l;
        }

        [Fact]
        public void PingByTicketReturnsTheDevicesSerialNumberAndDescription()
        {
            using (var client = fx.NewClient())
            {
                uint ticket = client.StartOp(Multilogger(fx.Device.Port, fx.Device.Image.SerialNumber), OpType.Ping, null, 30);
                var ping = Assert.IsType<MultiloggerPingResponseData>(WaitResult(client, ticket));
                // Cancel removes the ticket, so asking about it afterwards is a fault.
                client.CancelOp(ticket);

                Assert.Equal(fx.Device.Image.SerialNumber, ping.SerialNumber);
                Assert.Equal(fx.Device.Image.Description, ping.DeviceDescription);
                Fault<OperationExcDetail>(() => client.IsOpDone(ticket, out _));
            }
        }

        [Fact]
        public void PingDescriptionEndsBeforeTheErasedBytesThatPadIt()
        {
            // The buffers are filled with 0xFF, with the text at offset 36 of the multilogger data
            // and offset 6 of the 87 WebSensor2 bytes. The description must stop at the first
            // padding byte.
            var multilogger = Enumerable.Repeat((byte)0xFF, MultiloggerPingResponseData.DATA_LENGTH).ToArray();
            var webSensor2 = Enumerable.Repeat((byte)0xFF, 87).ToArray();
            Encoding.ASCII.GetBytes("Hall 3").CopyTo(multilogger, 36);
            Encoding.ASCII.GetBytes("Hall 3").CopyTo(webSensor2, 6);

            Assert.Equal("Hall 3", new MultiloggerPingResponseData(multilogger).DeviceDescription);
            Assert.Equal("Hall 3", new WebSensor2PingResponseData(webSensor2).DeviceDescription);
        }

        [Fact]
        public void AutodetectPingFindsTheMultilogger()
        {
            using (var client = fx.NewClient())
            {
                // An UnknownDeviceIdent carries only the connection, and AutodetectPing answers
                // with the ident of the family it finds, serial number included.
                var unknown = new UnknownDeviceIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port } };
                uint ticket = client.StartOp(unknown, OpType.AutodetectPing, null, 30);
                var found = Assert.IsType<AutodetectPingResponseData>(WaitResult(client, ticket)).DevIdent;
                client.CancelOp(ticket);

                Assert.IsType<MultiLoggerIdent>(found);
                Assert.Equal(fx.Device.Image.SerialNumber, found.SerialNumber);
            }
        }

        [Fact]
        public void PingOfAnotherDeviceThanExpectedFails()
        {
            using (var client = fx.NewClient())
            {
                // Serial 11112222 is not the device's, so the start of communication is refused.
                uint ticket = client.StartOp(Multilogger(fx.Device.Port, 11112222), OpType.Ping, null, 30);
                var detail = Fault<DevCommExcDetail>(() => WaitResult(client, ticket));
                client.CancelOp(ticket);

                Assert.Equal(DevCommErrorEnum.StartOfCommunicationDetectedDifferentDeviceThenExpected, detail.Error);
            }
        }

        [Fact]
        public void OperationOnADeviceThatDoesNotAnswerEndsInADeviceCommunicationFault()
        {
            var silent = SilentDevice();
            try
            {
                using (var client = fx.NewClient())
                {
                    // The socket accepts but sends nothing, so frame detection times out without a
                    // character.
                    uint ticket = client.StartOp(Multilogger(((IPEndPoint)silent.LocalEndpoint).Port), OpType.Ping, null, 60);
                    var detail = Fault<DevCommExcDetail>(() => WaitResult(client, ticket));
                    client.CancelOp(ticket);

                    Assert.Equal(DevCommErrorEnum.DevNotRespondFrameDetectNoCharTimeouted, detail.Error);
                }
            }
            finally { silent.Stop(); }
        }

        [Fact]
        public void SecondClientOfAFinishedOperationGetsItsResultAtOnce()
        {
            using (var first = fx.NewClient())
            using (var second = fx.NewClient())
            {
                DeviceIdent ident = Multilogger(fx.Device.Port, fx.Device.Image.SerialNumber);
                uint ticket, unused;
                OpResponseData response;
                // The first call starts the operation and returns false with a ticket. Once it is
                // done, a second client's call returns true with the response and no ticket to
                // wait on.
                Assert.False(first.StartOpForMultiClientOps(ident, OpType.Ping, null, 30, out ticket, out response));
                WaitResult(first, ticket);
                int requests = fx.Device.RequestCount;

                Assert.True(second.StartOpForMultiClientOps(ident, OpType.Ping, null, 30, out unused, out response));
                // A plain StartOp is sent to StartOpForMultiClientOps for it.
                Assert.Equal(OperationErrorEnum.NOT_SUPPORTED, Fault<OperationExcDetail>(() => second.StartOp(ident, OpType.Ping, null, 30)).Error);
                first.CancelOp(ticket);

                Assert.Equal(fx.Device.Image.SerialNumber, Assert.IsType<MultiloggerPingResponseData>(response).SerialNumber);
                // An unchanged request count shows that the second answer came from the finished
                // operation and not from the device.
                Assert.Equal(requests, fx.Device.RequestCount);
            }
        }

        [Fact]
        public void CanceledTicketEndsItsOperationAndFreesTheInterface()
        {
            var silent = SilentDevice();
            try
            {
                using (var client = fx.NewClient())
                {
                    DeviceIdent ident = Multilogger(((IPEndPoint)silent.LocalEndpoint).Port);
                    uint ticket = client.StartOp(ident, OpType.Ping, null, 60);
                    // The operation table lists the running Ping, and a different operation on the
                    // same device is refused while it runs.
                    Assert.Contains("Ping", client.GetOpTableDebugString());
                    Assert.Equal(OperationErrorEnum.OpInProgressWithNotAllowedConcurency,
                        Fault<OperationExcDetail>(() => client.StartOp(ident, OpType.ReadCurrentDevStates, null, 60)).Error);

                    client.CancelOp(ticket);

                    Assert.Equal(OperationErrorEnum.OpNotFndByTicket, Fault<OperationExcDetail>(() => client.IsOpDone(ticket, out _)).Error);
                    // After the cancel, the same device takes a new operation.
                    uint next = client.StartOp(ident, OpType.ReadCurrentDevStates, null, 60);
                    client.CancelOp(next);
                }
            }
            finally { silent.Stop(); }
        }

        [Fact]
        public void ClientThatStopsAskingTimesOut()
        {
            var silent = SilentDevice();
            try
            {
                using (var client = fx.NewClient())
                {
                    // The last argument is 1 here, against 30 or 60 elsewhere, and after three
                    // seconds without a call the ticket is gone.
                    uint ticket = client.StartOp(Multilogger(((IPEndPoint)silent.LocalEndpoint).Port), OpType.Ping, null, 1);
                    Thread.Sleep(3000);
                    Assert.Equal(OperationErrorEnum.OpNotFndByTicket, Fault<OperationExcDetail>(() => client.IsOpDone(ticket, out _)).Error);
                }
            }
            finally { silent.Stop(); }
        }

        [Fact]
        public void OperationOfADeviceFamilyWithoutOperationThreadIsRefused()
        {
            using (var client = fx.NewClient())
            {
                // An RSLogger ident at the device's port is refused at StartOp, since its family
                // has no operation thread.
                var rsLogger = new RSLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port } };
                Assert.Equal(OperationErrorEnum.OpNotSupportedByDevice,
                    Fault<OperationExcDetail>(() => client.StartOp(rsLogger, OpType.Ping, null, 30)).Error);
            }
        }
    }
}
