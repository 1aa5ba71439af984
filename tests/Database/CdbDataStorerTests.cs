using System;
using Melvitia.MSXUtils;
using Melvitia.ObtaZa;
using Melvitia.ObtaZaStorers;
using Melvitia.ObtaZaStorers.Common;
using Melvitia.RecordCodecs;
using Xunit;
using static Melvitia.Tests.Database.CdbTests;
using static Melvitia.Tests.Records.RecordMemory;

namespace Melvitia.Tests.Database
{
    [Collection("ObtaZa database")]
    public class CdbDataStorerTests
    {
        private static CdbStorerResult Store(Cdb cdb, RecordData rec)
        {
            CdbDataStorer storer = CdbDataStorer.Create(cdb, rec, MSXDevType.Multilogger, "cold-room.msx");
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
            foreach (string table in new[] { "DataAlarm", "DataAnalog", "DataBinary", "DataLinkMul", "VirtChannel", "Device", "Source" })
            {
                Query(pars, "DELETE FROM " + table);
            }
            Codec codec = new CodecMultilogger(MultiloggerRecord(), MultiloggerConfig());
            Assert.True(codec.Decode(), codec.ErrorReportsToString());
            Cdb cdb = new Cdb(pars);

            CdbStorerResult first = Store(cdb, codec.RecordData);

            Assert.Equal(new[] { 1, 0, 3, 0, 11, 0 }, new[] { first.Devs.Inserted, first.Devs.Ignored, first.Chans.Inserted, first.Chans.Ignored, first.Samples.Inserted, first.Samples.Ignored });
            Assert.Equal("1|cold-room.msx|2026-03-02 08:00:00.000|2026-03-02 09:00:00.000",
                Query(pars, "SELECT CONCAT_WS('|', SourceType, Name, MinDt, MaxDt) FROM Source"));
            Assert.Equal("1|12345678|Cold room 3", Query(pars, "SELECT CONCAT_WS('|', DevFamily, SerialNumber, Description) FROM Device"));
            Assert.Equal("1:1:Room:°C:1:0:: 3:2:Door::0:0:closed:open 17:3:Alarm channel::0:0::",
                Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(':', PhysicalNumber, DataType, Description, QuantityUnit, QuantityDecs, IsAverage, StateLTitle, StateHTitle) ORDER BY PhysicalNumber SEPARATOR ' ') FROM VirtChannel"));
            // flags: 1 interrupt, 4 alarm 2
            Assert.Equal("08:00:00.000 20.5 1,08:01:00.000 21 0,08:02:00.000 22 4,09:00:00.000 23 1",
                Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(' ', TIME(Dt), Value, Flags) ORDER BY Dt) FROM DataAnalog"));
            Assert.Equal("08:00:00.000 1,08:02:00.000 0,09:00:00.000 0", Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(' ', TIME(Dt), State) ORDER BY Dt) FROM DataBinary"));
            Assert.Equal("0000 0000 1,0000 0001 0,0000 0001 4,0000 0000 1",
                Query(pars, "SELECT GROUP_CONCAT(CONCAT_WS(' ', HEX(Alarm1), HEX(Alarm2), Action) ORDER BY Dt) FROM DataAlarm"));

            CdbStorerResult second = Store(cdb, codec.RecordData);

            Assert.Equal(new[] { 0, 1, 0, 3, 0, 11 }, new[] { second.Devs.Inserted, second.Devs.Ignored, second.Chans.Inserted, second.Chans.Ignored, second.Samples.Inserted, second.Samples.Ignored });
            Assert.Equal(11L, Query(pars, "SELECT (SELECT COUNT(*) FROM DataAnalog) + (SELECT COUNT(*) FROM DataBinary) + (SELECT COUNT(*) FROM DataAlarm)"));
        }
    }
}
