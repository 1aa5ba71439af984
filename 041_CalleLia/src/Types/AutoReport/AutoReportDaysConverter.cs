/*
 * Converts between an AutoReportDays bitmask and a list of DayOfWeek values, with Relations
 * pairing each weekday with its bit, from Sunday 1 to Saturday 64. The Overflow flag records that
 * the first listed day falls later in the week than the second. FromList sets Overflow and ToList
 * honours it, so that order survives a round trip.
 */
using System;
using System.Collections.Generic;

namespace CalleLia.Types.AutoReport
{
    public static class AutoReportDaysConverter
    {
        static readonly int[][] Relations = new int[][]
        {
            new int[] { (int)DayOfWeek.Sunday, 1 },
            new int[] { (int)DayOfWeek.Monday, 2 },
            new int[] { (int)DayOfWeek.Tuesday, 4 },
            new int[] { (int)DayOfWeek.Wednesday, 8 },
            new int[] { (int)DayOfWeek.Thursday, 16 },
            new int[] { (int)DayOfWeek.Friday, 32 },
            new int[] { (int)DayOfWeek.Saturday, 64 }
        };

        public static List<DayOfWeek> ToList(AutoReportDays days, AutoReportType type)
        {
            var lsDays = new List<DayOfWeek>();
            int srcFrom, srcTo, srcStep;

            if (days.HasFlag(AutoReportDays.Overflow))
            {
                days ^= AutoReportDays.Overflow;

                // The reverse walk puts later weekdays first, so bits 2|64 with Overflow give
                // [Saturday, Monday].
                srcFrom = Relations.Length - 1;
                srcTo = -1;
                srcStep = -1;
            }
            else
            {
                srcFrom = 0;
                srcTo = Relations.Length;
                srcStep = 1;
            }

            // A mask holding only Overflow becomes zero here and yields an empty list.
            if (days != (AutoReportDays)0)
            {
                for (var i = srcFrom; i != srcTo; i += srcStep)
                {
                    if ((Relations[i][1] & (byte)days) != 0)
                        lsDays.Add((DayOfWeek)Relations[i][0]);
                }

                if (type != (AutoReportType)0)
                {
                    // For any nonzero type the list is forced to two entries. A single day is
                    // repeated, so [Monday] becomes [Monday, Monday], and days past the second are
                    // dropped.
                    var cnt = lsDays.Count;

                    if (cnt == 1)
                        lsDays.Add(lsDays[0]);
                    else if (cnt > 2)
                        lsDays.RemoveRange(2, cnt - 2);
                }
            }

            return lsDays;
        }

        public static AutoReportDays FromList(List<DayOfWeek> days)
        {
            var retVal = AutoReportDays.Default;

            if (days != null)
            {
                // The list is walked backwards so that at the end prevPos holds the index of
                // days[0] and currPos that of days[1]. Every listed day is ORed into the mask.
                var prevPos = Relations.Length;
                var currPos = Relations.Length;

                for (var i = days.Count - 1; i >= 0; i--)
                {
                    // A value outside Sunday..Saturday makes FindIndex return -1, and
                    // Relations[-1] then throws IndexOutOfRangeException.
                    currPos = prevPos; prevPos = Array.FindIndex(Relations, x => x[0] == (int)days[i]);
                    retVal |= (AutoReportDays)Relations[prevPos][1];
                }

                // Set only when the first day comes later than the second, for example [Saturday,
                // Monday] gives 6 > 1. With fewer than two days currPos stays 7, so the flag is
                // not set.
                if (prevPos > currPos)
                    retVal |= AutoReportDays.Overflow;
            }

            return retVal;
        }
    }
}
