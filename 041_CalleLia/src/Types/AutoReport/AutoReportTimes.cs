/*
 * Validates a from/till time-of-day pair, keeping each raw value's ticks and validity alongside a
 * copy clamped into Min..Max.
 */
using System;

namespace CalleLia.Types.AutoReport
{
    public class AutoReportTimes
    {
        public readonly bool IsValid;

        public readonly AutoReportTime From;
        public readonly AutoReportTime Till;

        public AutoReportTimes(bool isAllDayRange, TimeSpan fromTime, TimeSpan tillTime)
        {
            var adjustedFrom = fromTime;
            var adjustedTill = tillTime;

            // An all-day range forces only the adjusted values to Min and Max. IsValid still tests
            // the raw times, so with isAllDayRange false a from-time of 25:00 adjusts to
            // 23:59:59.999 while IsValid stays false.
            if (isAllDayRange || (adjustedFrom < AutoReportTime.Min))
                adjustedFrom = AutoReportTime.Min;
            else if (adjustedFrom > AutoReportTime.Max)
                adjustedFrom = AutoReportTime.Max;

            if (isAllDayRange || (adjustedTill > AutoReportTime.Max))
                adjustedTill = AutoReportTime.Max;
            else if (adjustedTill < AutoReportTime.Min)
                adjustedTill = AutoReportTime.Min;

            From = new AutoReportTime(fromTime, adjustedFrom);
            Till = new AutoReportTime(tillTime, adjustedTill);

            IsValid = From.IsValid && Till.IsValid;
        }

        public AutoReportTimes(bool isAllDayRange, long fromTimeAsTicks, long tillTimeAsTicks) :
            this(isAllDayRange, new TimeSpan(fromTimeAsTicks), new TimeSpan(tillTimeAsTicks))
        {}
    }
}
