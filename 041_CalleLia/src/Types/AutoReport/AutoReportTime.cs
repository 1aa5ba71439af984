/*
 * Holds one report time as raw ticks, a clamped copy supplied by the caller, and whether the raw
 * value lies within 00:00 to 23:59:59.999 inclusive.
 */
using System;

namespace CalleLia.Types.AutoReport
{
    public readonly struct AutoReportTime
    {
        public static readonly TimeSpan Min = new TimeSpan(0, 00, 00, 00, 000);
        public static readonly TimeSpan Max = new TimeSpan(0, 23, 59, 59, 999);

        public readonly bool IsValid;

        public readonly long Ticks;
        public readonly TimeSpan Adjusted;

        public AutoReportTime(TimeSpan value, TimeSpan adjusted)
        {
            IsValid = (value >= Min) && (value <= Max);

            Ticks = value.Ticks;
            Adjusted = adjusted;
        }
    }
}
