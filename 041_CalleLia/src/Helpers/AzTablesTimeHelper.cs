/*
 * Converts DateTimes to and from 19-digit zero-padded tick strings used as table row keys, in
 * ascending or reversed order. It also converts to and from unsigned second counts that start in
 * 1970 or 2000.
 */
using System;

namespace CalleLia.Helpers
{
    public static class AzTablesTimeHelper
    {
        public static string DtToAscRowKey(DateTime dt)
        {
            // Padding to 19 digits makes string order match time order, since DateTime.MaxValue
            // has 19 tick digits. For example, 2000-01-01 gives "0630822816000000000".
            return string.Format("{0:d19}", dt.Ticks);
        }
        public static string DtToDescRowKey(DateTime dt)
        {
            // Subtracting from MaxValue.Ticks reverses the order, so newer times sort first.
            // DescRowKeyToDt undoes this by subtracting again.
            return string.Format("{0:D19}", DateTime.MaxValue.Ticks - dt.Ticks);
        }

        public static DateTime AscRowKeyToDt(string ascRowKey)
        {
            return new DateTime(Int64.Parse(ascRowKey));
        }

        public static DateTime DescRowKeyToDt(string descRowKey)
        {
            return new DateTime(DateTime.MaxValue.Ticks - Int64.Parse(descRowKey));
        }

        public static string AscRowKeyToDescRowKey(string ascRowKey)
        {
            return DtToDescRowKey(AscRowKeyToDt(ascRowKey));
        }

        public static string UtcNowDtToDescRowKey()
        {
            return DtToDescRowKey(DateTime.UtcNow);
        }

        public static string UtcNowDtToAscRowKey()
        {
            return DtToAscRowKey(DateTime.UtcNow);
        }

        public static DateTime UnixTimeToDt(uint unixTime)
        {
            // AddSeconds on a UTC origin yields a UTC-kind result; for example, 86400 gives
            // 1970-01-02 00:00 UTC.
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTime);
        }

        public static uint DtToUnixTime(DateTime dt)
        {
            // Subtract ignores Kind, and the cast truncates fractional seconds, so 1970-01-01
            // 00:00:01.9 gives 1.
            return (uint)(dt.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        }

        public static string UnixTimeToAscRowKey(uint unixTime)
        {
            return DtToAscRowKey(UnixTimeToDt(unixTime));
        }

        public static string UnixTimeToDescRowKey(uint unixTime)
        {
            return DtToDescRowKey(UnixTimeToDt(unixTime));
        }

        public static DateTime SecondsSinceY2000ToDt(uint seconds)
        {
            return new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
        }

        public static uint DtToSecondsSinceY2000(DateTime dt)
        {
            return (uint)((dt.Subtract(new DateTime(2000, 1, 1))).TotalSeconds);
        }
    }
}
