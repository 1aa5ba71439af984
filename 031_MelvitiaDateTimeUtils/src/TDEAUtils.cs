/*
 * Validates and parses a daily time window with a seven-day on/off mask, written as HH:MM-HH:MM
 * followed by a space and seven 0/1 characters. Both methods apply the same regex, then rebuild
 * the start and end times from fixed character positions. They require the end to fall at least
 * ten minutes after the start on the same day. ParseTDEAExpr also turns each '1' in the mask into
 * a localized day name, Monday first.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ResStrLocal = Melvitia.DateTimeUtils.Resources.StrLocal;

// Time Day Enable/Disable Actions
namespace Melvitia.DateTimeUtils
{
    public class TDEAUtils
    {
        // TDEA format: 10:05-13:10 1101001
        // HH:MM-HH:MM x7
        //  0123456789
        // Day 1 - Monday
        // Day 2 - Tuesday
        // Day 3 - Wednesday
        // Day 4 - Thursday
        // Day 5 - Friday
        // Day 6 - Saturday
        // Day 7 - Sunday


        private static readonly TimeSpan _10m = new TimeSpan(0, 10, 0);


        public static bool CheckTDEAExpr(string expr)
        {
            if(string.IsNullOrEmpty(expr))
            {
                return false;
            }

            // The regex limits hours to 00-23 and minutes to 00-59, so the fixed Substring offsets
            // below are in range and Int32.Parse cannot fail.
            if(!Regex.IsMatch(expr, @"^([0-1][0-9]|2[0-3]):[0-5][0-9]-([0-1][0-9]|2[0-3]):[0-5][0-9] [0-1]{7}$"))
            {
                return false;
            }

            // Hours are at offsets 0-1 and minutes at 3-4; the end time is at 6-7 and 9-10; the
            // day mask starts at 12.
            TimeSpan from = new TimeSpan(Int32.Parse(expr.Substring(0, 2)), Int32.Parse(expr.Substring(3, 2)), 0);
            TimeSpan to = new TimeSpan(Int32.Parse(expr.Substring(6, 2)), Int32.Parse(expr.Substring(9, 2)), 0);

            // Windows that cross midnight, such as 23:00-01:00, are rejected, because from comes
            // out larger than to.
            if(from >= to)
            {
                return false;
            }

            // Example: 10:05-10:14 spans 9 minutes and fails, while 10:05-10:15 passes.
            if(to-from < _10m) // minimum 10 min in day enabled range
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses TDEA format
        /// </summary>
        public static bool ParseTDEAExpr(string expr, out TimeSpan from, out TimeSpan to, out List<string> days)
        {
            // The outputs are set before any check, and from/to are filled in before the range
            // checks, so callers should ignore them when the result is false.
            from = new TimeSpan();
            to = new TimeSpan();
            days = new List<string>();

            if (string.IsNullOrEmpty(expr))
            {
                return false;
            }

            if(!Regex.IsMatch(expr, @"^([0-1][0-9]|2[0-3]):[0-5][0-9]-([0-1][0-9]|2[0-3]):[0-5][0-9] [0-1]{7}$"))
            {
                return false;
            }

            from = new TimeSpan(Int32.Parse(expr.Substring(0, 2)), Int32.Parse(expr.Substring(3, 2)), 0);
            to = new TimeSpan(Int32.Parse(expr.Substring(6, 2)), Int32.Parse(expr.Substring(9, 2)), 0);
            if (from >= to)
            {
                return false;
            }

            if (to - from < _10m) // minimum 10 min in day enabled range
            {
                return false;
            }

            string dayEnaDisExpr = expr.Substring(12);
            if (dayEnaDisExpr.Length != 7)
            {
                return false;
            }

            int idx = 0;
            // Position maps to weekday with Monday at 0, so mask 1101001 yields Monday, Tuesday,
            // Thursday, Sunday in that order. The names are read from resources at call time.
            foreach (char c in dayEnaDisExpr)
            {
                if(c == '1')
                {
                    switch (idx)
                    {
                        case 0:
                            days.Add(ResStrLocal.Monday);
                            break;
                        case 1:
                            days.Add(ResStrLocal.Tuesday);
                            break;
                        case 2:
                            days.Add(ResStrLocal.Wednesday);
                            break;
                        case 3:
                            days.Add(ResStrLocal.Thursday);
                            break;
                        case 4:
                            days.Add(ResStrLocal.Friday);
                            break;
                        case 5:
                            days.Add(ResStrLocal.Saturday);
                            break;
                        case 6:
                            days.Add(ResStrLocal.Sunday);
                            break;
                        default:
                            return false;
                    }
                }
                else if (c != '0')
                {
                    return false;
                }

                ++idx;
            }

            return true;
        }



    }
}
