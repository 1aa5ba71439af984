/*
 * Converts between the bit-flag day enum and System.DayOfWeek through two lookup tables, and finds
 * the next selected weekday. FindNearestPoint first calls FindNearestDayInDay to pick the day,
 * then ShiftDTToNearestDayOfWeek to count the days ahead. When today's time has already passed, it
 * repeats both steps starting from the next day. DAYS_OF_WEEK supplies display names for the
 * flags.
 */
using System;
using System.Collections.Generic;

using ResStrLocal = Melvitia.DateTimeUtils.Resources.StrLocal;

namespace Melvitia.DateTimeUtils
{
    public static class DayOfWeekHelper
    {
        /// <summary>
        /// The names are read from resources once, when the type is initialized, under the resource
        /// culture in effect at that time.
        /// </summary>
        public static readonly Dictionary<DayOfWeekFlaggedEnum, string> DAYS_OF_WEEK = new Dictionary<DayOfWeekFlaggedEnum, string>()
        {
            { DayOfWeekFlaggedEnum.Monday, ResStrLocal.Monday},
            { DayOfWeekFlaggedEnum.Tuesday, ResStrLocal.Tuesday},
            { DayOfWeekFlaggedEnum.Wednesday, ResStrLocal.Wednesday},
            { DayOfWeekFlaggedEnum.Thursday, ResStrLocal.Thursday},
            { DayOfWeekFlaggedEnum.Friday, ResStrLocal.Friday},
            { DayOfWeekFlaggedEnum.Saturday, ResStrLocal.Saturday},
            { DayOfWeekFlaggedEnum.Sunday, ResStrLocal.Sunday}
        };

        private static readonly Dictionary<DayOfWeekFlaggedEnum, DayOfWeek> DAYS_OF_WEEK_TO_SYSTEM = new Dictionary<DayOfWeekFlaggedEnum, DayOfWeek>()
        {
            { DayOfWeekFlaggedEnum.Monday, DayOfWeek.Monday},
            { DayOfWeekFlaggedEnum.Tuesday, DayOfWeek.Tuesday},
            { DayOfWeekFlaggedEnum.Wednesday, DayOfWeek.Wednesday},
            { DayOfWeekFlaggedEnum.Thursday, DayOfWeek.Thursday},
            { DayOfWeekFlaggedEnum.Friday, DayOfWeek.Friday},
            { DayOfWeekFlaggedEnum.Saturday, DayOfWeek.Saturday},
            { DayOfWeekFlaggedEnum.Sunday, DayOfWeek.Sunday}
        };

        private static readonly Dictionary<DayOfWeek, DayOfWeekFlaggedEnum> DAYS_OF_WEEK_TO_FLAGGED = new Dictionary<DayOfWeek, DayOfWeekFlaggedEnum>()
        {
            { DayOfWeek.Monday, DayOfWeekFlaggedEnum.Monday},
            { DayOfWeek.Tuesday, DayOfWeekFlaggedEnum.Tuesday},
            { DayOfWeek.Wednesday, DayOfWeekFlaggedEnum.Wednesday},
            { DayOfWeek.Thursday, DayOfWeekFlaggedEnum.Thursday},
            { DayOfWeek.Friday, DayOfWeekFlaggedEnum.Friday},
            { DayOfWeek.Saturday, DayOfWeekFlaggedEnum.Saturday},
            { DayOfWeek.Sunday, DayOfWeekFlaggedEnum.Sunday}
        };

        public static DayOfWeek ToSystemDayOfWeek(DayOfWeekFlaggedEnum day)
        {
            // x & (x-1) clears the lowest set bit, so a nonzero result means several flags are
            // set: Monday|Wednesday = 5, and 5 & 4 = 4, so it throws. None passes this test but
            // has no table entry, so the lookup throws KeyNotFoundException.
            if ((day & (day - 1)) != 0)
            {
                throw new System.ArgumentException("WeekDaysHelper.ToSystemDayOfWeek argument day can have only one flag set!");
            }

            return DAYS_OF_WEEK_TO_SYSTEM[day];
        }

        public static DayOfWeekFlaggedEnum ToFlaggedDayOfWeek(DayOfWeek day)
        {
            return DAYS_OF_WEEK_TO_FLAGGED[day];
        }

        public static DayOfWeek GetNextDay(DayOfWeek day)
        {
            // The modulo wraps Saturday (6) to Sunday (0), matching the DayOfWeek numbering.
            return (DayOfWeek)(((int)day + 1) % 7);
        }


        // finds the nearest day starting from nowDay.
        // return true -> found, false -> not found

        public static bool FindNearestDayInDay(DayOfWeek nowDay, DayOfWeekFlaggedEnum days, out DayOfWeek foundDay)
        {
            // Checks nowDay first, then at most six following days. It returns false only when no
            // day flag is set, leaving foundDay equal to nowDay.
            foundDay = nowDay;
            bool found = false;

            do
            {
                if (days.HasFlag(ToFlaggedDayOfWeek(foundDay)))
                {
                    found = true;
                }
                else
                {
                    foundDay = GetNextDay(foundDay);
                }

            } while (foundDay != nowDay && !found);


            return found;
        }

        public static DateTime ShiftDTToNearestDayOfWeek(DateTime startDT, DayOfWeek day)
        {
            // Adding 7 keeps the difference non-negative: Friday (5) to Monday (1) gives (1-5+7)%7
            // = 3 days. The same weekday gives 0, so the start date itself qualifies; the time of
            // day is kept.
            int interval = (((int)day - (int)startDT.DayOfWeek) + 7) % 7;
            return startDT.AddDays(interval);
        }

        /// <summary>
        /// Find nearest date and time from the [start] from collection. 
        /// </summary>
        /// <param name="nearestPointDT"> DateTime.MaxValue if not found: no day selected</param>
        /// <returns>false if not found, true if found</returns>
        public static bool FindNearestPoint(DateTime start, DayOfWeekFlaggedEnum days, TimeSpan timeOfDay, out DateTime nearestPointDT)
        {
            nearestPointDT = DateTime.MaxValue;
            DayOfWeek dayOfWeekTmp;

            if (!FindNearestDayInDay(start.DayOfWeek, days, out dayOfWeekTmp))
            {
                return false;
            }

            nearestPointDT = ShiftDTToNearestDayOfWeek(start, dayOfWeekTmp).Date + timeOfDay;

            // Only a match on start's own weekday can fall earlier than start, assuming a
            // non-negative timeOfDay, since any other weekday lands on a later date.
            if (nearestPointDT >= start)
            {
                return true;
            }

            // if found in the same week, but time has passed, try to find next week
            FindNearestDayInDay(GetNextDay(start.DayOfWeek), days, out dayOfWeekTmp);
            // This second search cannot fail, because the first one already found a set flag.
            // Example: start Monday 18:00, days Monday|Wednesday, time 09:00. Monday 09:00 has
            // passed, so the search from Tuesday finds Wednesday, and Tuesday 18:00 shifted one
            // day gives Wednesday 09:00. With only Monday set, the search wraps around to the next
            // Monday 09:00.
            nearestPointDT = ShiftDTToNearestDayOfWeek(start.AddDays(1), dayOfWeekTmp).Date + timeOfDay;

            return true;
        }

    }
}
