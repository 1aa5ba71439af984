using System;
using System.Collections;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Tests.CommService;
using Melvitia.Turtle.Main.CommToService.Operations;
using Xunit;

namespace Melvitia.Tests.Desktop
{
    /// <summary>
    /// The desktop program's client layer runs an operation by ticket through the communication service
    /// (hosted in the tests) and the device stand-in. Its processes need the program's WPF view models, which
    /// do not load under Mono, so the operation they run is tested.
    /// </summary>
    [Collection(Autodownloader.CommServiceAtConfigAddress.NAME)]   // its classes open their hosts one after another
    public class DesktopOperationTests : IClassFixture<CommServiceFixture>
    {
        private readonly CommServiceFixture fx;

        public DesktopOperationTests(CommServiceFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>PingProcess's operation, twice: the first one must free the device for the next</summary>
        [Fact]
        public void PingProcessOperationRunsAgainOnTheSameDevice()
        {
            using (var client = fx.NewClient())
            {
                var device = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port } };
                for (int i = 0; i < 2; i++)
                {
                    var op = new Operation(device, OpType.ReadCurrentDevStates, new MultiloggerRequestData(), () => client);

                    op.Start();

                    Assert.True(op.IsDone, op.Error != null ? op.Error.Message : "not done");
                    var states = Assert.IsType<MultiloggerReadCurrentDevStatesResponseData>(op.ResultData);
                    Assert.Equal(fx.Device.Image.SerialNumber, states.PingResponseData.SerialNumber);
                }
            }
        }

        /// <summary>Marked as WriteConfigurationProcess's StartEditingOperation is (whose only client is the program's)</summary>
        private class EditModeKeeper : Operation, IStartEditingOperation
        {
            public EditModeKeeper(DeviceIdent device, OpRequestData request, Func<CommServiceClient> client)
                : base(device, OpType.KeepEditConfFromPcMode, request, client) { }
        }

        [Fact]
        public void EditModeKeeperStaysForTheChainedWrite()
        {
            using (var client = fx.NewClient())
            {
                var device = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port } };
                var keeper = new EditModeKeeper(device, new MultiloggerKeepEditConfFromPcModeRequestData
                {
                    NConf = fx.Device.Image.NConf,
                    readConfRequestData = new MultiloggerReadConfRequestData { PagesMask = new BitArray(EepromSectionPagesHelper.PAGES_COUNT) }
                }, () => client);
                keeper.Start();
                Assert.True(keeper.IsDone, keeper.Error != null ? keeper.Error.Message : "not done");
                var write = new Operation(device, OpType.WriteConf, new MultiloggerWriteConfRequestData
                {
                    AncestorTicket = keeper.Ticket,
                    ConfData = new byte[EepromSectionPagesHelper.EEPROM_LENGTH],
                    PagesMask = new BitArray(EepromSectionPagesHelper.PAGES_COUNT)
                }, () => client);

                write.Start();

                Assert.True(write.IsDone, write.Error != null ? write.Error.Message : "not done");
            }
        }
    }
}
