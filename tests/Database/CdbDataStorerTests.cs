/*
 * Feeds decoded records and online values to the ObtaZa storers, then reads the database back with
 * plain SQL through CdbTests.Query. Store drives a CdbDataStorer from Init through repeated
 * ProcessPart calls until it leaves InProgress, and returns its insert and ignore counts. All
 * classes in the ObtaZa database collection share one database and xUnit runs them one after
 * another, so each test first deletes the rows it will count.
 */
using System;
using Melvitia.MSXUtils;
using Melvitia.ObtaZa;
using Melvitia.ObtaZaStorers;
using Melvitia.ObtaZaStorers.Common;
using Melvitia.RecordCodecs;
using Melvitia.RecordCodecs.ULogger;
using Melvitia.Types;
using EvdaVan.ConvertUtils;
using Xunit;
using static Melvitia.Tests.Database.CdbTests;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.Database
{
    [Collection("ObtaZa database")]
    public class CdbDataStorerTests
    {
        /// <summary>
        /// ProcessPart runs at least once and then as long as the state stays InProgress. Any end
        /// state other than Done fails the test, with the storer's ErrorMsg as the message. The
        /// file name given to Create becomes the Source row's Name.
        /// </summary>
        private static CdbStorerResult Store(Cdb cdb, RecordData rec, MSXDevType devType = MSXDevType.Multilogger)
        {
            CdbDataStorer storer = CdbDataStorer.Create(cdb, rec, devType, "cold-room.msx");
            storer.Init();
            do
            {
                storer.ProcessPart();
            } while (storer.State == CdbStorerStateEnum.InProgress);

            Assert.True(storer.State == CdbStorerStateEnum.Done, storer.ErrorMsg);
            return storer.StoreResult;
        }

        [Fact]
        public void MultiloggerRecordIsStoredOnceAndIgnoredTheSecondTime()
        {
            ConnPars pars = LoadConnPars();
            // Emptying these tables first keeps the counts and exact row lists below independent
            // of earlier runs.
            foreach (string table in new[] { "DataAlarm", "DataAnalog", "DataBinary", "DataLinkMul", "VirtChannel", "Device", "Source" })
            {
                Query(pars, "DELETE FROM " + table);
            }
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());
            Assert.True(codec.Decode(), codec.ErrorReportsToString());
            Cdb cdb = new Cdb(pars);

            CdbStorerResult first = Store(cdb, codec.RecordData);

            // The order is devices, then channels, then samples, each as inserted then ignored.
            // The 11 samples match the rows read back below: 4 in DataAnalog, 3 in DataBinary and
            // 4 in DataAlarm.
            Assert.Equal(new[] { 1, 0, 3, 0, 11, 0 }, new[] { first.Devs.Inserted, first.Devs.Ignored, first.Chans.Inserted, first.Chans.Ignored, first.Samples.Inserted, first.Samples.Ignored });
            // The Source row spans the record from its first sample at 08:00 to its last at 09:00.
            Assert.Equal("1|cold-room.msx|2026-03-02 08:00:00.000|2026-03-02 09:00:00.000",
                Query(pars, "SELECT CONCAT_WS('|', SourceType, Name, MinDt, MaxDt) FROM Source"));
            Assert.Equal("1|12345678|Cold room 3", Query(pars, "SELECT CONCAT_WS('|', DevFamily, SerialNumber, Description) FROM Device"));
            // Channels come out ordered by physical number: 1, 3 and 17.
            Assert.Equal("1:1:Room:°C:1:0:: 3:2:Door::0:0:closed:open 17:3:Alarm channel::0:0::",
                Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(':', PhysicalNumber, DataType, Description, QuantityUnit, QuantityDecs, IsAverage, StateLTitle, StateHTitle) ORDER BY PhysicalNumber SEPARATOR ' ') FROM VirtChannel"));
            // flags: 1 interrupt, 4 alarm 2
            Assert.Equal("08:00:00.000 20.5 1,08:01:00.000 21 0,08:02:00.000 22 4,09:00:00.000 23 1",
                Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(' ', TIME(Dt), Value, Flags) ORDER BY Dt) FROM DataAnalog"));
            Assert.Equal("08:00:00.000 1,08:02:00.000 0,09:00:00.000 0", Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(' ', TIME(Dt), State) ORDER BY Dt) FROM DataBinary"));
            Assert.Equal("0000 0000 1,0000 0001 0,0000 0001 4,0000 0000 1",
                Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(' ', HEX(Alarm1), HEX(Alarm2), Action) ORDER BY Dt) FROM DataAlarm"));

            // Storing the same RecordData again must insert nothing. Every device, channel and
            // sample is counted as ignored, and the data tables still hold 11 rows.
            CdbStorerResult second = Store(cdb, codec.RecordData);

            Assert.Equal(new[] { 0, 1, 0, 3, 0, 11 }, new[] { second.Devs.Inserted, second.Devs.Ignored, second.Chans.Inserted, second.Chans.Ignored, second.Samples.Inserted, second.Samples.Ignored });
            // Query returns the SQL sum as a boxed scalar, so the expected value is a long for the
            // comparison to hold.
            Assert.Equal(11L, Query(pars, "SELECT (SELECT COUNT(*) FROM DataAnalog) + (SELECT COUNT(*) FROM DataBinary) + (SELECT COUNT(*) FROM DataAlarm)"));
        }
        [Fact]
        public void ULoggerRecordIsStoredWithItsAlarmChannelAndAModemSampleAtTheEndSkipped()
        {
            ConnPars pars = LoadConnPars();
            // Selects only this ULogger device's channels, so the deletes and counts leave rows of
            // other devices alone.
            string ids = "(SELECT v.IdVirtCh FROM VirtChannel v JOIN Device d ON d.IdDevice = v.IdDevice WHERE d.DevFamily = 3 AND d.SerialNumber = 112233)";
            foreach (string table in new[] { "DataAlarm", "DataAnalog", "DataBinary" })
            {
                Query(pars, "DELETE FROM " + table + " WHERE IdVirtCh IN " + ids);
            }
            // One page with a head, two values and an item, built with the RecordMemory helpers.
            byte[] data = Join(Page(ULogHead(0, T0.AddDays(7), 0, 0x0001, 0x01), Value(1.25f), Value(1.5f),
                Item(0xFFD4, 0x0000, T0.AddDays(7).AddSeconds(2 * Interval), 0x01)));
            Codec codec = new CodecULogger(data, ULoggerConfig(), fwVerArr: new byte[] { 1, 2 });
            Assert.True(codec.Decode(), codec.ErrorReportsToString());
            // The sample count is taken before a modem sample is appended. The assertion on
            // inserted samples then shows that the appended sample is not stored.
            int stored = codec.RecordData.Samples.Count;
            codec.RecordData.Samples.Add(new ModemSampleULogger { ChannelId = codec.RecordData.Channels[0].Id, DateTime = T0.AddDays(8) });

            CdbStorerResult res = Store(new Cdb(pars), codec.RecordData, MSXDevType.ULogger);

            // Channel rows are not deleted beforehand, so on a repeated run they may already
            // exist. Only the sum of inserted and ignored channels is fixed, at three.
            Assert.Equal(3, res.Chans.Inserted + res.Chans.Ignored);
            Assert.Equal(stored, res.Samples.Inserted);
            Assert.Equal((long)stored, Query(pars, string.Format("SELECT (SELECT COUNT(*) FROM DataAnalog WHERE IdVirtCh IN {0}) + (SELECT COUNT(*) FROM DataBinary WHERE IdVirtCh IN {0}) + (SELECT COUNT(*) FROM DataAlarm WHERE IdVirtCh IN {0})", ids)));
            Assert.Equal("9:3 2:2 1:1", Query(pars, "SELECT GROUP_CONCAT(CONCAT(v.PhysicalNumber, ':', v.DataType) ORDER BY v.IdVirtCh SEPARATOR ' ') FROM VirtChannel v WHERE v.IdVirtCh IN " + ids));
        }

        [Fact]
        public void MultiloggerOnlineValuesAreStoredWithTheirDevice()
        {
            ConnPars pars = LoadConnPars();
            DateTime deviceTime = new DateTime(2026, 5, 4, 10, 30, 0);

            // The rows are asserted after the using block has disposed the storer. The two channel
            // values are staged first, and the data rows end up under device 87654321 dated with
            // the device time, not UtcNow.
            using (MultiloggerOnlineCdbStorer storer = new Cdb(pars).CreateMultiloggerOnlineCdbStorer())
            {
                storer.procInsertOnlineMulDataToTmp(1, 1, "Room", "Temperature", "°C", 1, null, null,
                    new FloatAndStateCommon(4.5f), new FloatAndStateCommon(3f), new FloatAndStateCommon(0, FloatStateEnum.Undef), false, true, false);
                storer.procInsertOnlineMulDataToTmp(3, 2, "Door", "Contact", null, 0, "closed", "open",
                    new FloatAndStateCommon(0, FloatStateEnum.Undef), new FloatAndStateCommon(0, FloatStateEnum.Undef), new FloatAndStateCommon(0, FloatStateEnum.Undef), true, false, false);
                storer.procInsertDataLinkMul("DataLink on test", DateTime.UtcNow, deviceTime, 87654321, "Freezer", 5,
                    new byte[] { 0, 1 }, new byte[] { 0, 0 }, new byte[] { 0x20, 0 }, 60, "device-ip");
            }

            string ids = "(SELECT v.IdVirtCh FROM VirtChannel v JOIN Device d ON d.IdDevice = v.IdDevice WHERE d.SerialNumber = 87654321)";
            // ValueMax was passed with FloatStateEnum.Undef and is stored as NULL, which COALESCE
            // shows as a dash.
            Assert.Equal("4.5 3 - 2", Query(pars, "SELECT CONCAT_WS(' ', Value, ValueMin, COALESCE(ValueMax, '-'), Flags) FROM DataAnalog WHERE Dt = '2026-05-04 10:30' AND IdVirtCh IN " + ids));
            Assert.Equal(1L, Convert.ToInt64(Query(pars, "SELECT State FROM DataBinary WHERE Dt = '2026-05-04 10:30' AND IdVirtCh IN " + ids)));
            Assert.Equal("0001 2000", Query(pars, "SELECT CONCAT_WS(' ', HEX(Alarm1), HEX(AlarmFlags)) FROM DataAlarm WHERE Dt = '2026-05-04 10:30' AND IdVirtCh IN " + ids));
            Assert.Equal("Freezer 60", Query(pars, "SELECT CONCAT_WS(' ', d.Description, l.OnlineInterval) FROM DataLinkMul l JOIN Device d ON d.IdDevice = l.IdDevice WHERE d.SerialNumber = 87654321"));
            // The staging table is left empty once the storer is done.
            Assert.Equal(0L, Query(pars, "SELECT COUNT(*) FROM OnlineMulDataTmp"));
        }
    }
}
