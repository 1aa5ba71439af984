namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Service logging options: modem communication log, text-message log and audit trail. All
    /// default to off.
    /// </summary>
    public class SpecialServiceRecords : OnConfigurationModelBase
    {

        public SpecialServiceRecordsCommLogEnum CommLogDeviceModem
        {
            get { return (SpecialServiceRecordsCommLogEnum)byteMembers["CommLogDeviceModem"]; }
            set { this.Setter("CommLogDeviceModem", (byte)value); }
        }

        public bool SMSLog
        {
            get { return boolMembers["SMSLog"]; }
            set { this.Setter("SMSLog", value); }
        }

        public bool AuditTrail
        {
            get { return boolMembers["AuditTrail"]; }
            set { this.Setter("AuditTrail", value); }

        }

        private void InitializeMembers()
        {
            byteMembers.Add("CommLogDeviceModem", (byte)SpecialServiceRecordsCommLogEnum.off);
            boolMembers.Add("SMSLog", false);
            boolMembers.Add("AuditTrail", false);
        }

        public SpecialServiceRecords(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            InitializeMembers();
        }
    }
}
