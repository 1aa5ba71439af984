using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.Tests.CommService;
using Melvitia.Turtle.Main.CommToService.Operations;
using Xunit;

namespace Melvitia.Tests.Desktop
{
    /// <summary>
    /// The desktop program's client layer runs an operation by ticket through the communication service
    /// (hosted in the tests) and the device stand-in. Its processes need the program's WPF view models, so the
    /// operation they run is tested (it is compiled into the tests from 014's source).
    /// </summary>
    public class DesktopOperationTests : IClassFixture<CommServiceFixture>
    {
        private readonly CommServiceFixture fx;

        public DesktopOperationTests(CommServiceFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void PingProcessOperationReadsTheDeviceStatesByTicket()
        {
            using (var client = fx.NewClient())
            {
                var device = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port } };
                var op = new Operation(device, OpType.ReadCurrentDevStates, new MultiloggerRequestData(), () => client);

                op.Start();

                Assert.True(op.IsDone, op.Error != null ? op.Error.Message : "not done");
                Assert.NotEqual(0u, op.Ticket);
                var states = Assert.IsType<MultiloggerReadCurrentDevStatesResponseData>(op.ResultData);
                Assert.Equal(fx.Device.Image.SerialNumber, states.PingResponseData.SerialNumber);
            }
        }
    }
}
