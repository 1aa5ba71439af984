using System;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Settings for the time window in which alarms apply. Every key is added to the member
    /// dictionaries in the constructor, so the properties can be read right after construction.
    /// </summary>
    public class AlarmTimeRestriction : OnConfigurationModelBase
    {
        public bool Enabled
        {
            get { return boolMembers["Enabled"]; }
            set { Setter("Enabled", value); }
        }

        public bool IsAppliedToSystemAlarm
        {
            get { return boolMembers["IsAppliedToSystemAlarm"]; }
            set { Setter("IsAppliedToSystemAlarm", value); }
        }

        public WeekDaysEnum DaysOfWeek
        {
            // DaysOfWeek is stored as one byte, so the enum's values must fit in a byte or the
            // cast loses the high bits.
            get { return (WeekDaysEnum)byteMembers["DaysOfWeek"]; }
            set { this.Setter("DaysOfWeek", (byte)value); }
        }

        public bool DailyTime
        {
            get { return boolMembers["DailyTime"]; }
            set { Setter("DailyTime", value); }
        }

        public TimeSpan DailyTimeFrom
        {
            get { return timeSpanMembers["DailyTimeFrom"];  }
            set { Setter("DailyTimeFrom", value);  }
        }

        public TimeSpan DailyTimeTo
        {
            get { return timeSpanMembers["DailyTimeTo"]; }
            set { Setter("DailyTimeTo", value);  }
        }


        public AlarmTimeRestriction(Configuration aParentConfiguration)
            : base(aParentConfiguration)
        {
            boolMembers.Add("Enabled",false);
            boolMembers.Add("IsAppliedToSystemAlarm", false);
            byteMembers.Add("DaysOfWeek", (byte)0);
            boolMembers.Add("DailyTime", false);
            // From and To both start at zero, so an enabled daily window starts out empty until
            // the user sets it.
            timeSpanMembers.Add("DailyTimeFrom", default(TimeSpan));
            timeSpanMembers.Add("DailyTimeTo", default(TimeSpan));
        }
   }
}
