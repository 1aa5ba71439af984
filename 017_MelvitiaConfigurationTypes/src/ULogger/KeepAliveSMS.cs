using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Keep-alive message settings for one power mode: an on/off switch and a byte interval that
    /// defaults to 8.
    /// </summary>
    public class KeepAliveSMSModeItem : OnConfigurationModelBase
    {
        public bool Enabled
        {
            get { return boolMembers["Enabled"]; }
            set { Setter("Enabled", value); }
        }

        public byte Interval
        {
            get { return byteMembers["Interval"];  }
            set { Setter("Interval", value); }
        }

        private void InitializeMembers()
        {
            boolMembers.Add("Enabled", false);
            byteMembers.Add("Interval",(byte)8);
        }

        public KeepAliveSMSModeItem(Configuration aParentConf):base(aParentConf)
        {
            InitializeMembers();
        }
    }

    /// <summary>
    /// Keep-alive messages with separate recipient and machine lists, a time of day and separate
    /// battery and mains settings.
    /// </summary>
    public class KeepAliveSMS : OnConfigurationModelBase
    {
        public MsgSending Recipients { get; set; }

        public MsgSending Machines { get; set; }

        public TimeSpan DayTime
        {
            get { return timeSpanMembers["DayTime"]; }
            set { Setter("DayTime", value); }
        }

        public KeepAliveSMSModeItem SettingsWithBattery { get; set; }
        public KeepAliveSMSModeItem SettingsWithExternalPower { get; set; }

        private void InitializeMembers()
        {
            Recipients = new MsgSending(parentConfiguration);
            Machines = new MsgSending(parentConfiguration);
            timeSpanMembers.Add("DayTime", default(TimeSpan));
            SettingsWithBattery = new KeepAliveSMSModeItem(parentConfiguration);
            SettingsWithExternalPower = new KeepAliveSMSModeItem(parentConfiguration);
        }

        public KeepAliveSMS(Configuration aParentConf):base(aParentConf)
        {
            InitializeMembers();
        }
    }
}
