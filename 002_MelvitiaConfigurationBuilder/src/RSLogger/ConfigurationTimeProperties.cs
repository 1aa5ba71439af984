/*
 * Holds device and system times plus an auto-start day, hour and minute, defaulting to now and to
 * midnight of the next day.
 */
using System;

using EvdaVan.ConvertUtils;

namespace Melvitia.Configuration.Builder.RSLogger
{
    public class ConfigurationTimeProperties
    {
        public DateTime DeviceTime { get; set; }
        public DateTime SystemRelatedTime { get; set; }
        public byte AutoStartDay { get; set; }
        public byte AutoStartHour { get; set; }
        public byte AutoStartMinute { get; set; }

        public ConfigurationTimeProperties()
        {
            // Read once so both times match exactly.
            DateTime now = DateTime.Now;      
            DeviceTime = now;
            SystemRelatedTime = now;
            // Takes tomorrow's day of the month, so on 31 January this gives 1, not 32.
            AutoStartDay = Numerics.IntToBcd(now.AddDays(1).Day);
            AutoStartHour = Numerics.IntToBcd(0);
            AutoStartMinute = Numerics.IntToBcd(0);
        }
    }
}
