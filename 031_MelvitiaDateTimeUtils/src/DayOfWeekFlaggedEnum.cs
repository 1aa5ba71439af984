/*
 * One bit per weekday, Monday lowest, so days combine with |; All has all seven bits set.
 */
using System;

namespace Melvitia.DateTimeUtils
{
    [Flags]
    public enum DayOfWeekFlaggedEnum
    {
        None = 0b0000000,
        Monday = 0b0000001,
        Tuesday = 0b0000010,
        Wednesday = 0b0000100,
        Thursday = 0b0001000,
        Friday = 0b0010000,
        Saturday = 0b0100000,
        Sunday = 0b1000000,
        All = 0b1111111
    }
}
