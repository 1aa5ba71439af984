/*
 * Positions of each field within data read from the real-time clock, one per field, running 0 to
 * 15 without gaps.
 */
namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public static class ReadRtcDataPosConsts
    {
        public const int CONTROL1 = 0;
        public const int CONTROL2 = 1;
        /// <summary>
        /// Time and date fields start at 2 because the two control entries come first, so YEARS is
        /// 8 here but 6 when writing.
        /// </summary>
        public const int SECONDS = 2;
        public const int MINUTES = 3;
        public const int HOURS = 4;
        public const int DAYS = 5;
        public const int WEEKDAYS = 6;
        public const int MONTHCENTURY = 7;
        public const int YEARS = 8;
        public const int MINUTEALARM = 9;
        public const int HOURALARM = 10;
        public const int DAYALARM = 11;
        public const int WEEKDAYALARM = 12;
        public const int CLKOUTFRQ = 13;
        public const int TIMERCONTROL = 14;
        public const int TIMER = 15;
    }
}
