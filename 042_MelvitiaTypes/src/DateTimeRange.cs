using System;

namespace Melvitia.Types
{
    public class DateTimeRange
    {
        public DateTime From { get; private set; }

        public DateTime To { get; private set; }

        public DateTimeRange(DateTime from, DateTime to)
        {
            From = from;
            To = to;
        }

        /// <summary>
        /// True when dateTime lies between From and To, both included.
        /// </summary>
        public bool IsInRange(DateTime dateTime)
        {
            return dateTime >= From && dateTime <= To;
        }

        /// <summary>
        /// True when the start or the end of range lies in this range.
        /// </summary>
        public bool IsInRange(DateTimeRange range)
        {
            return IsInRange(range.From) || IsInRange(range.To);
        }
    }
}
