/*
 * Checks the CalleLia helpers against fixed values: aggregation and precomputed-state table names,
 * row keys and time conversions in both directions, and mappings from serie ids to enums, names,
 * models and channel descriptions. It also checks the exceptions for unknown input, Sigfox key
 * idents and auto-report day flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleLia.Enums;
using CalleLia.Helpers;
using CalleLia.TableNames.Aggregations;
using CalleLia.TableNames.Aggregations.MS;
using CalleLia.TableNames.Aggregations.Sigfox;
using CalleLia.Types.AutoReport;
using Xunit;

namespace Melvitia.Tests.CalleLia
{
    public class CalleLiaTests
    {
        [Fact]
        public void TableNamesAreBuiltPerIntervalTimeOriginAndIntEval()
        {
            AggregationTableNames ms = new MSAggregationTableNamesBuilder().Build();
            Assert.Equal(2, ms.Count);
            // Both keys are in device time. The hourly names are keyed by IntEval and end in 1h,
            // DT and that key, while the daily name has no interval part.
            Dictionary<int, string> hourly = ms[new TableNamesKey(TimeSpan.FromHours(1), TimeOriginEnum.DeviceTime)];
            Assert.Equal(new[] { 0, 1, 2, 3, 10, 20, 30 }, hourly.Keys.ToArray());
            Assert.Equal("MSReportAggregations1hDT10", hourly[10]);
            Assert.Equal("MSReportAggregationsDT0", ms[new TableNamesKey(TimeSpan.FromDays(1), TimeOriginEnum.DeviceTime)][0]);

            PrecompStateTableNames sigfox = new SigfoxPrecompStateTableNamesBuilder().Build();
            Assert.Equal(new[] { "SigfoxReportPrecompStateDT", "SigfoxReportPrecompStateAT", "SigfoxReportPrecompState1hDT", "SigfoxReportPrecompState1hAT" },
                sigfox.Values.ToArray());
        }

        [Fact]
        public void RowKeysAndTimesConvertBothWays()
        {
            var dt = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            // The ascending key is the tick count padded to 19 digits. The descending key is
            // DateTime.MaxValue.Ticks minus it, so these two add up to 3155378975999999999 and
            // later times sort first.
            Assert.Equal("0639029198450000000", AzTablesTimeHelper.DtToAscRowKey(dt));
            Assert.Equal("2516349777549999999", AzTablesTimeHelper.DtToDescRowKey(dt));
            Assert.Equal("2516349777549999999", AzTablesTimeHelper.AscRowKeyToDescRowKey("0639029198450000000"));
            Assert.Equal(dt, AzTablesTimeHelper.DescRowKeyToDt("2516349777549999999"));
            Assert.Equal(dt, AzTablesTimeHelper.AscRowKeyToDt("0639029198450000000"));

            Assert.Equal(1767323045u, AzTablesTimeHelper.DtToUnixTime(dt));
            Assert.Equal(dt, AzTablesTimeHelper.UnixTimeToDt(1767323045));
            // The two second counts differ by 946684800, the seconds between the two epochs the
            // method names give.
            Assert.Equal(820638245u, AzTablesTimeHelper.DtToSecondsSinceY2000(dt));
            Assert.Equal(dt, AzTablesTimeHelper.SecondsSinceY2000ToDt(820638245));
        }

        [Fact]
        public void SeriesMapToIdsNamesModelsAndChannels()
        {
            Assert.Equal(DeviceSerieEnum.LoraSensor, SqlDataHelper.SerieIdToEnum(6));
            Assert.Equal(5, SqlDataHelper.EnumToSerieId(DeviceSerieEnum.MS));
            Assert.Equal("SigfoxSensor", SqlDataHelper.SerieIdToNameUI(1, "en"));

            // Serie 6 is LoraSensor and 5 is MS, as shown above. The second number picks the
            // model, and a null model gives null.
            Assert.Equal("W3910", DevConstsHelper.GetModel(6, 3));
            Assert.Equal("MS55", DevConstsHelper.GetModel(5, 85));
            Assert.Null(DevConstsHelper.GetModel(6, null));
            Assert.Equal("LTB100", DevConstsHelper.GetModel(DeviceSerieEnum.Sigfox, (byte?)3, null, null, null, null));
            Assert.Equal("-", DevConstsHelper.GetModel(DeviceSerieEnum.ULogger, null, null, null, null, null, "-"));

            Assert.Equal("Ch2 Relative humidity", ChannelDescHelperCommon.GetChannelDesc(DeviceSerieEnum.LoraSensor, 3, 2, null, null, null, null, null));
            // An empty name counts as null, so the channel's quantity is used. A given name is
            // shown when the last argument is true.
            Assert.Equal("Ch4 Dew point", ChannelDescHelperCommon.GetChannelDesc(DeviceSerieEnum.Sigfox, 3, 4, "", null, null, null, null));
            Assert.Equal("Ch1 Boiler", ChannelDescHelperCommon.GetChannelDesc(DeviceSerieEnum.WebSensor, 0, 1, "Boiler", null, null, null, null, true));
            Assert.Equal("Ch3", ChannelDescHelperCommon.GetChannelDesc(DeviceSerieEnum.MS, 6, 3, null, null, null, null, null));

            Assert.True(SqlDataHelper.IsDevWarningAllowedForDevice(DeviceSerieEnum.LoraSensor, WarningPerDeviceTypeEnum.IS_OFFLINE));
            Assert.False(SqlDataHelper.IsDevWarningAllowedForDevice(DeviceSerieEnum.MS, WarningPerDeviceTypeEnum.SIGFOX_BATTERY));
            Assert.Equal(TimeOriginEnum.ArrivalTime, SqlDataHelper.TimeOriginDbBoolToEnum(true));
        }

        [Fact]
        public void UnknownSerieKindOrChannelIsRefused()
        {
            Assert.Throws<InvalidOperationException>(() => SqlDataHelper.SerieIdToEnum(7));
            Assert.Throws<InvalidOperationException>(() => SqlDataHelper.EnumToSerieId((DeviceSerieEnum)99));
            Assert.Throws<InvalidOperationException>(() => DevConstsHelper.GetModel((DeviceSerieEnum)99, 1));
            // An unknown serie here throws NotImplementedException, not the
            // InvalidOperationException of the other lookups.
            Assert.Throws<NotImplementedException>(() => SqlDataHelper.IsDevWarningAllowedForDevice((DeviceSerieEnum)99, WarningPerDeviceTypeEnum.IS_OFFLINE));
            // Model 6 of LoraSensor and channel 3 of Sigfox type 3 are unknown, while channel 4 of
            // that type is accepted above.
            Assert.Throws<ArgumentException>(() => DevConstsHelper.GetModel(6, 6));
            Assert.Throws<ArgumentException>(() => ChannelDescHelperCommon.GetChannelDesc(DeviceSerieEnum.Sigfox, 3, 3, null, null, null, null, null));
        }

        [Fact]
        public void SigfoxKeyIdentIsHexWithoutLeadingZeros()
        {
            // Each byte becomes two hex digits and leading zeros are dropped. So the zero byte
            // goes, 0x0C inside stays 0C, and 0x05 alone gives 5.
            Assert.Equal("1A2B0C", SigfoxHelper.GetKeyIdent(new byte[] { 0x00, 0x1A, 0x2B, 0x0C }));
            Assert.Equal("5", SigfoxHelper.GetKeyIdent(new byte[] { 0x05 }));
            // All-zero input is refused, and five bytes are too many.
            Assert.Throws<ArgumentException>(() => SigfoxHelper.GetKeyIdent(new byte[] { 0, 0 }));
            Assert.Throws<ArgumentOutOfRangeException>(() => SigfoxHelper.GetKeyIdent(new byte[5]));
        }

        [Fact]
        public void AutoReportDaysKeepTheOrderOfAWrappingRange()
        {
            var days = AutoReportDaysConverter.FromList(new List<DayOfWeek> { DayOfWeek.Saturday, DayOfWeek.Monday });
            // Monday is bit 2 and Saturday bit 64, that is 1 shifted by the DayOfWeek value, as
            // 2|4|32 below shows. 194 is these two plus 128, a bit outside the seven day bits.
            Assert.Equal(194, (byte)days);
            // Read with type 1, the value gives the two ends of a range in the order given,
            // Saturday first. Type 0 lists the set days in week order.
            Assert.Equal(new List<DayOfWeek> { DayOfWeek.Saturday, DayOfWeek.Monday }, AutoReportDaysConverter.ToList(days, (AutoReportType)1));
            Assert.Equal(new List<DayOfWeek> { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Friday },
                AutoReportDaysConverter.ToList((AutoReportDays)(2 | 4 | 32), (AutoReportType)0));
            // A single day read as a range comes back as both of its ends.
            Assert.Equal(new List<DayOfWeek> { DayOfWeek.Friday, DayOfWeek.Friday }, AutoReportDaysConverter.ToList((AutoReportDays)32, (AutoReportType)1));
        }
    }
}
