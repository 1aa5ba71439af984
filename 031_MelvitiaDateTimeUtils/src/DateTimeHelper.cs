/*
 * Static date arithmetic: rounds a DateTime to a multiple of a TimeSpan using integer division on
 * ticks. It also finds the next first, last or Nth day of a month, at a given time of day, that is
 * not earlier than a start point. The month searches build a candidate in the start's month and
 * move one month on when it has already passed. ShiftToLastDay is built on ShiftToFirstDay and is
 * reused by the last-day search.
 */
using System;

namespace Melvitia.DateTimeUtils
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// Ceiling division on ticks, so span must be positive; a zero span divides by zero.
        /// Example: with a 15 min span, 10:07 becomes 10:15 and 10:15 stays. The result has
        /// DateTimeKind.Unspecified.
        /// </summary>
        public static DateTime RoundUp(DateTime date, TimeSpan span)
        {
            return new DateTime(((date.Ticks + span.Ticks - 1) / span.Ticks) * span.Ticks);
        }

        public static DateTime RoundDown(DateTime date, TimeSpan span)
        {
            return new DateTime((date.Ticks / span.Ticks) * span.Ticks);
        }

        /// <summary>
        /// Adding half a span before truncating rounds to the nearest multiple, with ties going up:
        /// with a 10 min span, 10:05 becomes 10:10 and 10:04 becomes 10:00.
        /// </summary>
        public static DateTime RoundUpMidpoint(DateTime date, TimeSpan span)
        {
            return new DateTime(((date.Ticks + span.Ticks / 2) / span.Ticks) * span.Ticks);
        }

        public static DateTime DTPlusTicks(DateTime date, long ticks)
        {
            return new DateTime(date.Ticks + ticks);
        }

        public static DateTime ShiftToFirstDay(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, 1, dt.Hour, dt.Minute, dt.Second, dt.Millisecond);
        }

        public static DateTime ShiftToLastDay(DateTime dt)
        {
            DateTime nextDT = DateTimeHelper.ShiftToFirstDay(dt);
            // Going through day 1 keeps AddMonths from clamping the day: Jan 15 10:00 goes to Jan
            // 1, then Feb 1, then Jan 31 10:00, keeping the time.
            nextDT = nextDT.AddMonths(1);
            return nextDT.AddDays(-1);
        }

        public static DateTime GetFirstDayOfMonthNearestPoint(DateTime startDT, TimeSpan timeOfDay)
        {
            DateTime candidateDT = ShiftToFirstDay(startDT).Date + timeOfDay;

            if(candidateDT >= startDT)
            {
                return candidateDT;
            }

            return candidateDT.AddMonths(1);
        }

        public static DateTime GetLastDayOfMonthNearestPoint(DateTime startDT, TimeSpan timeOfDay)
        {
            DateTime candidateDT = ShiftToLastDay(startDT).Date + timeOfDay;

            if (candidateDT >= startDT)
            {
                return candidateDT;
            }

            // ShiftToLastDay is applied again because AddMonths clamps the day: Feb 28 plus one
            // month is Mar 28, which becomes Mar 31.
            return ShiftToLastDay(candidateDT.AddMonths(1));
        }

        public static DateTime GetNDayOfMonthNearestPoint(DateTime startDT, int dayN, TimeSpan timeOfDay)
        {
            if (dayN < 1) dayN = 1;

            int day = dayN;
            // dayN 31 in April clamps to 30. The next month is recomputed from the original dayN,
            // so a February clamp does not carry over into March.
            if (day > DateTime.DaysInMonth(startDT.Year, startDT.Month)) day = DateTime.DaysInMonth(startDT.Year, startDT.Month);
            DateTime candidateDT = new DateTime(startDT.Year, startDT.Month, day).Date + timeOfDay;

            if (candidateDT >= startDT)
            {
                return candidateDT;
            }

            startDT = startDT.AddMonths(1);
            day = dayN;
            if (day > DateTime.DaysInMonth(startDT.Year, startDT.Month)) day = DateTime.DaysInMonth(startDT.Year, startDT.Month);
            return new DateTime(startDT.Year, startDT.Month, day).Date + timeOfDay;

        }

    }
}
