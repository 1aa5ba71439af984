/*
 * Positions for writing the clock time: only the seven time and date fields, each two below its
 * position when read.
 */
namespace Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol
{
    public static class WriteRtcDataPosConsts
    {
        public const int SECONDS = 0;
        public const int MINUTES = 1;
        public const int HOURS = 2;
        public const int DAYS = 3;
        public const int WEEKDAYS = 4;
        public const int MONTHCENTURY = 5;
        public const int YEARS = 6;
    }
}
