/*
 * Checks date helpers on fixed inputs: monthly points and interval lengths, RFC 3339 parsing and
 * writing with offsets in minutes, and the time-range-and-days expressions of TDEAUtils.
 */
using System;
using System.Collections.Generic;
using Melvitia.DateTimeUtils;
using Xunit;

namespace Melvitia.Tests.DateTimeUtils
{
    public class ScheduleTests
    {
        [Fact]
        public void NextMonthlyPointAndIntervals()
        {
            var start = new DateTime(2026, 1, 31, 10, 0, 0);
            // Starting from 31 January 10:00, the first-of-month point at 06:00 falls on 1
            // February, since 1 January has passed. The last-day point at 23:00 is still ahead on
            // the same day.
            Assert.Equal(new DateTime(2026, 2, 1, 6, 0, 0), DateTimeHelper.GetFirstDayOfMonthNearestPoint(start, new TimeSpan(6, 0, 0)));
            Assert.Equal(new DateTime(2026, 1, 31, 23, 0, 0), DateTimeHelper.GetLastDayOfMonthNearestPoint(start, new TimeSpan(23, 0, 0)));
            // day 30 does not exist in February: the last day stands for it
            Assert.Equal(new DateTime(2026, 2, 28, 6, 0, 0), DateTimeHelper.GetNDayOfMonthNearestPoint(start, 30, new TimeSpan(6, 0, 0)));

            Assert.Equal(900, IntervalHelper.GetIntervalSeconds(IntervalEnum._15min));
            Assert.Equal(TimeSpan.FromHours(12), IntervalHelper.GetIntervalTimeSpan(IntervalEnum._12hour));
            // One second past 10:00 rounds up to the next quarter hour, 10:15.
            Assert.Equal(new DateTime(2026, 1, 31, 10, 15, 0), DateTimeHelper.RoundUp(new DateTime(2026, 1, 31, 10, 0, 1), TimeSpan.FromMinutes(15)));
        }

        [Fact]
        public void Rfc3339IsParsedToUtcAndWrittenBack()
        {
            // The offset comes out in minutes, 90 for +01:30. The UTC time is 07:08:09 minus 1:30,
            // which gives 05:38:09.
            DateTime utc = Rfc3339Parser.ParseToUtcDt("2026-03-05T07:08:09+01:30", out int offset);
            Assert.Equal(new DateTime(2026, 3, 5, 5, 38, 9), utc);
            Assert.Equal(90, offset);
            Assert.Equal("2026-03-05T07:08:09+01:30", Rfc3339Parser.ToLocalDtString(DateTime.SpecifyKind(utc, DateTimeKind.Utc), offset));

            utc = Rfc3339Parser.ParseToUtcDt("2026-03-05T07:08:09-02:00", out offset);
            Assert.Equal(-120, offset);
            // A zero offset is written as Z.
            Assert.Equal("2026-03-05T07:08:09Z", Rfc3339Parser.ToLocalDtString(DateTime.SpecifyKind(new DateTime(2026, 3, 5, 7, 8, 9), DateTimeKind.Utc), 0));

            // A space in place of T, with no offset, is rejected with a FormatException.
            Assert.Throws<FormatException>(() => Rfc3339Parser.ParseToUtcDt("2026-03-05 07:08:09", out offset));
            // ToLocalDtString takes only a Utc-kind value, and a Local one throws an
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => Rfc3339Parser.ToLocalDtString(new DateTime(2026, 3, 5, 7, 8, 9, DateTimeKind.Local), 0));
        }

        [Fact]
        public void TdeaExpressionGivesRangeAndDays()
        {
            // The day mask 1000001 gives two days.
            Assert.True(TDEAUtils.ParseTDEAExpr("10:05-13:10 1000001", out TimeSpan from, out TimeSpan to, out List<string> days));
            Assert.Equal(new TimeSpan(10, 5, 0), from);
            Assert.Equal(new TimeSpan(13, 10, 0), to);
            Assert.Equal(2, days.Count);

            Assert.True(TDEAUtils.CheckTDEAExpr("00:00-23:59 1111111"));
            Assert.False(TDEAUtils.CheckTDEAExpr("13:10-10:05 1111111"));   // reversed range
            Assert.False(TDEAUtils.CheckTDEAExpr("10:00-10:05 1111111"));   // under ten minutes
            // A day mask of five digits instead of seven fails to parse.
            Assert.False(TDEAUtils.ParseTDEAExpr("10:00-12:00 11111", out from, out to, out days));
            Assert.False(TDEAUtils.CheckTDEAExpr(null));
        }
    }
}
