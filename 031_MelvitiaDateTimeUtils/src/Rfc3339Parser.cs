using System;
using System.Globalization;

namespace Melvitia.DateTimeUtils
{
    public class Rfc3339Parser
    {
        static readonly int Lz_  = "-".Length;
        static readonly int Lz_zz  = "-zz"   .Length;
        static readonly int Lz_zz_ = "-zz:"  .Length;
        static readonly int Lz_zz_zz = "-zz:zz".Length;

        public enum ZoneKind { Zulu, LocalWestOfZulu, LocalEastOfZulu }

        string text;
        int length;
        ZoneKind zoneKind = ZoneKind.Zulu;
        int zoneHour;
        int zoneMinute;

        private const string RFC3339_FMT = "yyyy-MM-dd'T'HH:mm:ssK";

        public static DateTime ParseToUtcDt(string text, out int zoneHour, out int zoneMinute, out ZoneKind zoneKind)
        {
            //
            // We first use DateTime.ParseExact with the RFC3339_FMT
            // format in order to ensure that given text
            // is a minimally valid RFC 3339 date and time string.
            // Fractional second digits are not accepted.
            //

            var dt = DateTime.ParseExact(text, RFC3339_FMT, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);

            //
            // If successful, DateTime.ParseExact call above guarantees that
            // there will be at least 20 characters and therefore it is safe
            // to access by index up to 19 (0-based). Parse the remainder as
            // the timezone.
            //

            var parser = new Rfc3339Parser(text);

            if (!parser.ParseZoneAndWhitespace(19)) // 19 is "yyyy-MM-dd'T'HH:mm:ss".Length
                throw new FormatException("Parsing time zone failed.");

            //
            // Everything is fine - return the UTC DateTime value and
            // timezone as hours-minutes offset plus a zulu/west/east
            // interpretation flag.
            //

            zoneHour = parser.zoneHour;
            zoneMinute = parser.zoneMinute;
            zoneKind = parser.zoneKind;

            return dt;
        }

        public static DateTime ParseToUtcDt(string text, out int timeZoneOffsetInMinutes)
        {
            int zoneHour, zoneMinute;
            ZoneKind zoneKind;
            DateTime res = ParseToUtcDt(text, out zoneHour, out zoneMinute, out zoneKind);
            timeZoneOffsetInMinutes = ((zoneKind == ZoneKind.LocalWestOfZulu) ? -1 : 1) * zoneHour * 60 + ((zoneKind == ZoneKind.LocalWestOfZulu) ? -1 : 1) * zoneMinute;
            return res;
        }

        public static string ToLocalDtString(DateTime utcDt, int zoneHour, int zoneMinute, ZoneKind zoneKind)
        {
            //
            // We first validate input, CLR-style.
            //

            if (utcDt.Kind != DateTimeKind.Utc)
                throw new ArgumentException("Argument utcDt.Kind is not Utc.");

            if (zoneHour < 0 || zoneHour > 99)
                throw new ArgumentOutOfRangeException("zoneHour");

            if (zoneMinute < 0 || zoneMinute > 99)
                throw new ArgumentOutOfRangeException("zoneMinute");

            // Now add zone hours and minutes to get the local DateTime from UTC

            utcDt = utcDt.AddHours((zoneKind == ZoneKind.LocalWestOfZulu ? -1 : 1) * zoneHour);
            utcDt = utcDt.AddMinutes((zoneKind == ZoneKind.LocalWestOfZulu ? -1 : 1) * zoneMinute);

            // Represent the local time as a string in ISO format

            var rfc3339 = utcDt.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);

            //
            // If the timezone is Zulu yield 'Z'. Otherwise include zone
            // hours and minutes with an appropriate sign.
            //

            if (zoneKind == ZoneKind.Zulu)
                return rfc3339 + "Z";

            return String.Format("{0}{1}{2:00}:{3:00}", rfc3339, zoneKind == ZoneKind.LocalWestOfZulu ? "-" : "+", zoneHour, zoneMinute);
        }

        public static string ToLocalDtString(DateTime utcDt, int timeZoneOffsetInMinutes)
        {
            int zoneHour = 0;
            int zoneMinute = 0;
            ZoneKind zoneKind = ZoneKind.Zulu;

            if (timeZoneOffsetInMinutes != 0)
            {
                if (timeZoneOffsetInMinutes < 0)
                {
                    timeZoneOffsetInMinutes = -1 * timeZoneOffsetInMinutes;
                    zoneKind = ZoneKind.LocalWestOfZulu;
                }
                else
                {
                    zoneKind = ZoneKind.LocalEastOfZulu;
                }

                zoneHour = timeZoneOffsetInMinutes / 60;               // set zone hour component
                zoneMinute = timeZoneOffsetInMinutes % 60;             // set zone minute component
            }

            return ToLocalDtString(utcDt, zoneHour, zoneMinute, zoneKind);
        }

        private Rfc3339Parser(string text)
        {
            this.text = text;
            length = text.Length;
        }

        private bool ParseZoneAndWhitespace(int start)
        {
            // "Z" for UTC (Zulu): Must be zone hours/minutes are zero

            if (start < length)
            {
                var ch = text[start];
                if (ch == 'Z' || ch == 'z') // Note: By RFC 3339 should be 'Z' but accepts nonetheless
                {
                    start++;
                }
                else if (start + 5 < length && // +/-zz(../:)zz
                         Parse2Dig(start + Lz_, ref zoneHour) && zoneHour <= 99 &&
                         ParseChar(start + Lz_zz, ':') &&
                         Parse2Dig(start + Lz_zz_, ref zoneMinute) && zoneMinute <= 99)
                {
                    //
                    // Timezone offset is -/+ which then means the local time is 
                    // west or east of Zulu by the offset amount.
                    //

                    if (ch == '-')
                    {
                        zoneKind = ZoneKind.LocalWestOfZulu;
                        start += Lz_zz_zz;
                    }
                    else if (ch == '+')
                    {
                        zoneKind = ZoneKind.LocalEastOfZulu;
                        start += Lz_zz_zz;
                    }
                }
            }

            //
            // At this point the timezone should be parsed and therefore all
            // the remaining characters would be whitespace characters.
            //

            while (start < length && Char.IsWhiteSpace(text[start]))
                start++;

            return start == length;
        }

        private bool Parse2Dig(int start, ref int num)
        {
            if (start + 1 < length)
            {
                int d1 = text[start] - '0', d2 = text[start + 1] - '0';
                if (0 <= d1 && d1 < 10 && 0 <= d2 && d2 < 10)
                {
                    num = d1 * 10 + d2;
                    return true;
                }
            }
            return false;
        }

        private bool ParseChar(int start, char ch)
        {
            return start < length && text[start] == ch;
        }
    }
}
