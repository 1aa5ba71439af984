using System;

namespace CalleLia.Types.AutoReport
{
    /// <summary>
    /// Day bits as in AutoReportDaysConverter (Sunday 1 ... Saturday 64); Overflow marks a range that wraps the week
    /// </summary>
    [Flags]
    public enum AutoReportDays : byte
    {
        Default = 0,
        Overflow = 128
    }
}
