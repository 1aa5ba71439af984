/*
 * Drives Multilogger operations through the hosted service's ticket interface: each test starts an
 * operation with StartOp, polls IsOpDone, fetches GetOpResult, then checks what changed in the
 * fixture device's Image. All tests in the class share one Image, so setup edits to it are made
 * under lock(Image), and some tests erase the data flash before appending the record they need.
 * Edit-mode tests first start KeepEditConfFromPcMode and leave that ticket open, because WriteConf
 * names it as AncestorTicket. SetupAct returning to 0 is the sign that the device left PC setup
 * mode.
 */
using System;
using System.Collections;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using DeviceStandIn;
using Melvitia.CommService.Common;
using Melvitia.CommService.Common.OperationThreads.Multilogger;
using Melvitia.CommunicationLibrary.DeviceIdentification;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using Melvitia.Exceptions;
using Xunit;

namespace Melvitia.Tests.CommService
{
    /// <summary>
    /// 001's Multilogger operations run by ticket through a client of the hosted service against the
    /// device stand-in.
    /// </summary>
    [Collection(Autodownloader.CommServiceAtConfigAddress.NAME)]   // its classes open their hosts one after another
    public class MultiloggerOperationsTests : IClassFixture<CommServiceFixture>
    {
        private readonly CommServiceFixture fx;
        /// <summary>
        /// Reads through to fx.Device on every access, so an assertion made after an operation sees
        /// the device's current memory.
        /// </summary>
        private MultiloggerImage Image { get { return fx.Device.Image; } }

        public MultiloggerOperationsTests(CommServiceFixture fx)
        {
            this.fx = fx;
        }

        private DeviceIdent Device()
        {
            // Identifies the fixture device by its loopback TCP port and the serial number held in
            // the Image.
            return new MultiLoggerIdent { ConnIdent = new ConnectionIdentTCPIP { Address = "127.0.0.1", Port = fx.Device.Port }, SerialNumber = Image.SerialNumber };
        }

        /// <summary>
        /// Starts the operation, polls every 50 ms for up to 60 seconds, checks that the final
        /// progress lies in [0, 1] and returns the result. Because CancelOp sits in the finally,
        /// the ticket is cancelled even when an assertion or GetOpResult throws, unless cancel is
        /// false.
        /// </summary>
        private OpResponseData Run(CommServiceClient client, OpType opType, OpRequestData request, bool cancel = true)
        {
            uint ticket = client.StartOp(Device(), opType, request, 30);
            try
            {
                double progress;
                DateTime end = DateTime.Now.AddSeconds(60);
                while (!client.IsOpDone(ticket, out progress))
                {
                    // A failed assertion here throws out of the loop, and the finally still
                    // cancels the ticket.
                    Assert.True(DateTime.Now < end, "operation not done in time");
                    Thread.Sleep(50);
                }
                Assert.InRange(progress, 0, 1);
                return client.GetOpResult(ticket);
            }
            finally
            {
                if (cancel) client.CancelOp(ticket);
            }
        }

        private static BitArray Pages(params int[] pages)
        {
            // The mask holds PAGES_COUNT bits. A duplicate page number sets the same bit twice,
            // and an index at or beyond PAGES_COUNT throws from the BitArray indexer.
            var mask = new BitArray(EepromSectionPagesHelper.PAGES_COUNT);
            foreach (int p in pages) mask[p] = true;
            return mask;
        }

        private byte[] EepromPage(int page)
        {
            // Pages are 256 bytes long, so page 2 covers bytes 512 to 767. The bytes are read from
            // the live Image, so calling this before an operation keeps the old content for later
            // comparison.
            return Image.Eeprom.Skip(page * 256).Take(256).ToArray();
        }

        [Fact]
        public void RecordDownloadReturnsTheDataFlashPages()
        {
            lock (Image)
            {
                Image.EraseDataFlash();
                // The record is two data-flash pages plus 100 bytes, so it reaches into a third
                // page, and the download is expected to return three whole pages. Each byte is i*7
                // truncated to 8 bits.
                Image.AppendRecord(Enumerable.Range(0, 2 * MultiloggerImage.DATAFLASH_PAGE_LENGTH + 100).Select(i => (byte)(i * 7)).ToArray(), Consts.DATAFLASH_EXTENDED_HEADER_MARK);
            }
            using (var client = fx.NewClient())
            {
                var record = Assert.IsType<MultiloggerReadDataMemoryResponseData>(Run(client, OpType.ReadRecordInDataMemory, null));

                Assert.Equal(Image.DataFlash.Take(3 * MultiloggerImage.DATAFLASH_PAGE_LENGTH), record.Data);
                // The configuration read together with the record must hold the global EEPROM page
                // at ConfData offsets 256 to 511.
                Assert.Equal(EepromPage(EepromSectionPagesHelper.PAGE_GLOBAL), record.ReadConf.ConfData.Skip(256).Take(256));
                Assert.Equal(Consts.DEVICE_INFO_LENGTH, record.ReadConf.DeviceInfoData.Length);
                // The download must leave the device out of setup mode.
                Assert.Equal(0, Image.SetupAct);
            }
        }

        [Fact]
        public void ConfigurationReadReturnsTheMaskedEepromPages()
        {
            // Marks one byte in the description page and one in page 3. Page 3 is left out of the
            // mask below, so its byte must read back as 0, which shows that unrequested pages are
            // not copied into ConfData.
            lock (Image) { Image.Eeprom[EepromSectionPagesHelper.PAGE_DESCRIPTION * 256 + 3] = 0x5A; Image.Eeprom[3 * 256] = 0xA5; }
            using (var client = fx.NewClient())
            {
                var conf = Assert.IsType<MultiloggerReadConfResponseData>(Run(client, OpType.ReadConf,
                    new MultiloggerReadConfRequestData { PagesMask = Pages(0, EepromSectionPagesHelper.PAGE_DESCRIPTION) }));

                Assert.Equal(EepromPage(0), conf.ConfData.Take(256));
                Assert.Equal(EepromPage(EepromSectionPagesHelper.PAGE_DESCRIPTION), conf.ConfData.Skip(EepromSectionPagesHelper.PAGE_DESCRIPTION * 256).Take(256));
                Assert.Equal(0, conf.ConfData[3 * 256]);
                // A plain configuration read carries no device info. The record download does
                // carry it.
                Assert.Null(conf.DeviceInfoData);
            }
        }

        private uint KeepEditMode(CommServiceClient client, out MultiloggerKeepEditConfFromPcModeResponseData keep)
        {
            // Sends the Image's current NConf and asks for page 0. The ticket is returned without
            // being cancelled so that callers can use it as AncestorTicket or cancel it
            // themselves.
            var request = new MultiloggerKeepEditConfFromPcModeRequestData { NConf = Image.NConf, readConfRequestData = new MultiloggerReadConfRequestData { PagesMask = Pages(0) } };
            uint ticket = client.StartOp(Device(), OpType.KeepEditConfFromPcMode, request, 30);
            keep = Assert.IsType<MultiloggerKeepEditConfFromPcModeResponseData>(CommServiceTests.WaitResult(client, ticket));
            return ticket;
        }

        private static MultiloggerWriteConfRequestData WriteConf(uint keepTicket, BitArray mask, byte[] conf)
        {
            return new MultiloggerWriteConfRequestData { AncestorTicket = keepTicket, PagesMask = mask, ConfData = conf };
        }

        [Fact]
        public void ConfigurationWrittenInEditModeLandsInTheMaskedPages()
        {
            // Each byte is (i / 256 + i) truncated, which shifts every page's pattern by its page
            // number: conf[0] = 0, but conf[256] = 257 & 0xFF = 1. A page written into the wrong
            // slot therefore fails the comparison.
            byte[] conf = Enumerable.Range(0, EepromSectionPagesHelper.EEPROM_LENGTH).Select(i => (byte)(i / 256 + i)).ToArray();
            // Page 2 is left out of the mask, so its snapshot must still match after the write.
            byte[] untouchedPage = EepromPage(2);
            using (var client = fx.NewClient())
            {
                MultiloggerKeepEditConfFromPcModeResponseData keep;
                uint keepTicket = KeepEditMode(client, out keep);
                Assert.Equal(Image.NConf, keep.NConf);
                // Keeping edit mode switches the device into PC setup.
                Assert.Equal(MultiloggerImage.SETUP_PC, Image.SetupAct);

                Assert.IsType<MultiloggerWriteConfResponseData>(Run(client, OpType.WriteConf, WriteConf(keepTicket, Pages(1, 6), conf)));

                Assert.Equal(conf.Skip(256).Take(256), EepromPage(1));
                Assert.Equal(conf.Skip(6 * 256).Take(256), EepromPage(6));
                Assert.Equal(untouchedPage, EepromPage(2));
                // A successful write must change the device's NConf.
                Assert.NotEqual(keep.NConf, Image.NConf);
                Assert.Equal(0, Image.SetupAct);
            }
        }

        [Fact]
        public void WriteReadsTheRecordFirstSetsTheClockAndDeletesTheRecord()
        {
            lock (Image) { Image.EraseDataFlash(); Image.AppendRecord(new byte[] { 9, 8, 7 }, Consts.DATAFLASH_SIMPLE_HEADER_MARK); }
            // Keeps the first data-flash page, which holds the short record, before the write both
            // returns it and deletes it.
            byte[] record = Image.DataFlash.Take(MultiloggerImage.DATAFLASH_PAGE_LENGTH).ToArray();
            using (var client = fx.NewClient())
            {
                MultiloggerKeepEditConfFromPcModeResponseData keep;
                uint keepTicket = KeepEditMode(client, out keep);
                var request = WriteConf(keepTicket, Pages(7), new byte[EepromSectionPagesHelper.EEPROM_LENGTH]);
                request.ReadMeasuredDataRequested = true;
                request.DeleteMeasuredDataRequested = true;
                request.WriteToRTCRequested = true;
                // The device clock is set three days behind the PC clock, and DtCommService is
                // taken from the service.
                request.WriteToRtcData = new MultiloggerWriteToRtcRequestData { DtDevice = DateTime.Now.AddDays(-3), DtCommService = client.Now() };

                var written = Assert.IsType<MultiloggerWriteConfResponseData>(Run(client, OpType.WriteConf, request));

                Assert.Equal(record, written.ReadDataMemoryResponseData.Data);
                Assert.Equal(0u, Image.RecordPointer);
                // The tolerance of 0.001 day is about 86 seconds around the three-day offset.
                Assert.InRange(Image.RtcOffset.TotalDays, -3.001, -2.999);
                Assert.Equal(0, Image.SetupAct);
            }
        }

        [Fact]
        public void NConfChangedDuringKeepingRefusesTheWrite()
        {
            byte[] page1 = EepromPage(1);
            using (var client = fx.NewClient())
            {
                MultiloggerKeepEditConfFromPcModeResponseData keep;
                uint keepTicket = KeepEditMode(client, out keep);
                // NConf is stored in BCD at NCONF_POS. It is converted to a number and replaced
                // with n % 99 + 1, which always differs for 0 to 99: 42 becomes 43 and 99 becomes
                // 1. This simulates a change made on the device while edit mode is kept.
                lock (Image) Image.Eeprom[MultiloggerImage.NCONF_POS] = MultiloggerImage.ToBcd(MultiloggerImage.FromBcd(keep.NConf) % 99 + 1);

                var fault = Assert.Throws<FaultException<CommServiceFaultDetail>>(() =>
                    Run(client, OpType.WriteConf, WriteConf(keepTicket, Pages(1), new byte[EepromSectionPagesHelper.EEPROM_LENGTH])));

                Assert.Equal(DevCommErrorEnum.NConfChangedDuringKeepingMode, Assert.IsType<DevCommExcDetail>(fault.Detail).Error);
                // A refused write must leave page 1 untouched and must still end setup mode.
                Assert.Equal(page1, EepromPage(1));
                Assert.Equal(0, Image.SetupAct);
            }
        }

        [Fact]
        public void CanceledEditModeEndsThePcSetup()
        {
            using (var client = fx.NewClient())
            {
                MultiloggerKeepEditConfFromPcModeResponseData keep;
                uint keepTicket = KeepEditMode(client, out keep);
                Assert.Equal(MultiloggerImage.SETUP_PC, Image.SetupAct);

                client.CancelOp(keepTicket);

                // The mode ends asynchronously after the cancel, so this polls up to 100 times at
                // 50 ms, about 5 seconds.
                for (int i = 0; i < 100 && Image.SetupAct != 0; i++) Thread.Sleep(50);
                Assert.Equal(0, Image.SetupAct);
            }
        }

        [Fact]
        public void RtcWrittenIsReadBackWithinTheAllowedDrift()
        {
            using (var client = fx.NewClient())
            {
                // Chooses a time 5 hours minus 17 minutes behind now, so minutes and hours both
                // differ from the PC clock.
                DateTime written = DateTime.Now.AddHours(-5).AddMinutes(17);
                Run(client, OpType.WriteToRtc, new MultiloggerWriteToRtcRequestData { DtDevice = written, DtCommService = client.Now() });
                DateTime writtenAt = DateTime.Now;

                var rtc = Assert.IsType<MultiloggerReadFromRtcResponseData>(Run(client, OpType.ReadFromRtc, null));

                // The expected device time is the written time plus the time elapsed since the
                // write. The read-back may be off by up to 3 seconds either way.
                Assert.InRange((rtc.DtDevice - (written + (DateTime.Now - writtenAt))).Duration(), TimeSpan.Zero, TimeSpan.FromSeconds(3));
            }
        }

        [Fact]
        public void QuickEraseEmptiesTheDataFlash()
        {
            // Appends without erasing first, so the erase below must clear whatever records are
            // already there.
            lock (Image) Image.AppendRecord(new byte[] { 1, 2, 3 }, Consts.DATAFLASH_SIMPLE_HEADER_MARK);
            using (var client = fx.NewClient())
            {
                Run(client, OpType.EraseRecordInDataMemory, null);

                Assert.Equal(0u, Image.RecordPointer);
                // Erased data flash reads 0xFF throughout its first page.
                Assert.All(Image.DataFlash.Take(MultiloggerImage.DATAFLASH_PAGE_LENGTH), b => Assert.Equal(0xFF, b));
                Assert.Equal(0, Image.SetupAct);
            }
        }

        [Fact]
        public void AlarmMemoryIsErasedWithThePin()
        {
            // Sets non-zero alarm words so that the erase has something to clear.
            lock (Image) { Image.Alarm1 = 0x0003; Image.Alarm2 = 0x0100; }
            using (var client = fx.NewClient())
            {
                Run(client, OpType.DeactAlarms, new MultiloggerDeactAlarmsRequestData { Switch = DeactAlarmSwitchEnum.EraseAlarmsMem, Pin = Image.DeactivationPin });

                Assert.Equal(0, Image.Alarm1);
                Assert.Equal(0, Image.Alarm2);
            }
        }

        [Fact]
        public void MinMaxValuesAreClearedOnTheMaskedChannels()
        {
            DateTime before = DateTime.Now.AddSeconds(-1);
            var channels = new BitArray(16);
            channels[2] = true;
            channels[9] = true;
            using (var client = fx.NewClient())
            {
                Run(client, OpType.ClearCounterAndMinMaxValues,
                    new MultiloggerClearCounterAndMinMaxValuesRequestData { Switch = ClearCounterAndMinMaxSwitchEnum.ClearMinMaxValues, ClearMinMaxChannelsMask = channels });

                // Only channels 2 and 9 may carry a clear time later than before, and both must.
                Assert.Equal(new[] { 2, 9 }, Enumerable.Range(0, 16).Where(ch => Image.MinMaxClearTimes[ch] > before));
            }
        }
    }
}
