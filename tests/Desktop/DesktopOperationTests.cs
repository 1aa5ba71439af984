using System.Linq;
using DeviceStandIn;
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
    /// (hosted in the tests) and the device stand-in. Its processes need the program's WPF view models, so the
    /// operation they run is tested (it is compiled into the tests from 014's source).
    /// </summary>
    [Collection(Autodownloader.CommServiceAtConfigAddress.NAME)]   // its classes open their hosts one after another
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

        private Operation NewOperation(CommServiceClient client, OpType opType, OpRequestData request)
        {
            var device = new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port } };
            return new Operation(device, opType, request, () => client);
        }

        /// <summary>The request ReadConfigurationProcess makes for the sections it reads</summary>
        [Fact]
        public void ReadConfigurationProcessOperationReadsTheSectionsPagesByTicket()
        {
            var mask = EepromSectionPagesHelper.GetPageFlags(EepromSectionsEnum.SerialNumber | EepromSectionsEnum.TimeSettings);
            using (var client = fx.NewClient())
            {
                var op = NewOperation(client, OpType.ReadConf, new MultiloggerReadConfRequestData { PagesMask = mask, ReadDeviceInfoData = true, ReadDevicePcTime = true });

                op.Start();

                Assert.True(op.IsDone, op.Error != null ? op.Error.Message : "not done");
                var conf = Assert.IsType<MultiloggerReadConfResponseData>(op.ResultData);
                byte[] eeprom;
                lock (fx.Device.Image) eeprom = fx.Device.Image.Eeprom.ToArray();
                for (int page = 0; page < mask.Length; page++)
                    if (mask[page])
                        Assert.Equal(eeprom.Skip(page * 256).Take(256), conf.ConfData.Skip(page * 256).Take(256));
                Assert.Equal(Consts.DEVICE_INFO_LENGTH, conf.DeviceInfoData.Length);
            }
        }

        /// <summary>The request DownloadRecordsProcces makes</summary>
        [Fact]
        public void DownloadRecordsProcessOperationReadsTheRecordByTicket()
        {
            var image = fx.Device.Image;
            lock (image)
            {
                image.EraseDataFlash();
                // 21 pages: the download still runs at the operation's first poll, which reports its progress
                image.AppendRecord(Enumerable.Range(0, 20 * MultiloggerImage.DATAFLASH_PAGE_LENGTH + 50).Select(i => (byte)(i * 3)).ToArray(), Consts.DATAFLASH_EXTENDED_HEADER_MARK);
            }
            using (var client = fx.NewClient())
            {
                double progress = -1;
                var op = NewOperation(client, OpType.ReadRecordInDataMemory, new MultiloggerRequestData());
                op.ProgressPercentEvent += (s, e) => progress = e.ProgressPercent;

                op.Start();

                Assert.True(op.IsDone, op.Error != null ? op.Error.Message : "not done");
                var record = Assert.IsType<MultiloggerReadDataMemoryResponseData>(op.ResultData);
                Assert.Equal(image.DataFlash.Take(21 * MultiloggerImage.DATAFLASH_PAGE_LENGTH), record.Data);
                Assert.NotEqual(-1, progress);
            }
        }
    }
}
