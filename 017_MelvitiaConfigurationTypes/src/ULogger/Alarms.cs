namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Global alarm signalling, alarm-memory limit, deactivation and system-alarm settings. Each
    /// property reads a dictionary entry added in InitializeMembers, so a new property needs a
    /// matching Add there or its getter throws KeyNotFoundException.
    /// </summary>
    public class Alarms : OnConfigurationModelBase
    {
        private AlarmTimeRestriction alarmTimeRestriction;

        public bool GeneralAlarmAcoustic
        {
            get { return boolMembers["GeneralAlarmAcoustic"]; }
            set { Setter("GeneralAlarmAcoustic", value); }
        }

        public bool GeneralAlarmLED
        {
            get { return boolMembers["GeneralAlarmLED"]; }
            set { Setter("GeneralAlarmLED", value); }
        }

        public bool GeneralAlarmSignalOUT
        {
            get { return boolMembers["GeneralAlarmSignalOUT"]; }
            set { Setter("GeneralAlarmSignalOUT", value); }
        }

        public SignalOUTActivityTypeEnum GeneralAlarmSignalOUTInversion
        {
            get { return (SignalOUTActivityTypeEnum)byteMembers["GeneralAlarmSignalOUTInversion"]; }
            set { Setter("GeneralAlarmSignalOUTInversion", (byte)value); }
        }

        public bool AlarmMemoryLimitEnabled
        {
            get { return boolMembers["AlarmMemoryLimitEnabled"]; }
            set { Setter("AlarmMemoryLimitEnabled", value); }
        }

        public byte AlarmMemoryLimit
        {
            get { return byteMembers["AlarmMemoryLimit"]; }
            set { Setter("AlarmMemoryLimit", value); }
        }

        public bool AlarmMemoryLimitAcoustic
        {
            get { return boolMembers["AlarmMemoryLimitAcoustic"]; }
            set { Setter("AlarmMemoryLimitAcoustic", value); }
        }

        public bool AlarmMemoryLimitLED
        {
            get { return boolMembers["AlarmMemoryLimitLED"]; }
            set { Setter("AlarmMemoryLimitLED", value); }
        }

        public bool AlarmMemoryLimitSignalOUT
        {
            get { return boolMembers["AlarmMemoryLimitSignalOUT"]; }
            set { Setter("AlarmMemoryLimitSignalOUT", value); }
        }

        public bool LatchedAlarms
        {
            get { return boolMembers["LatchedAlarms"]; }
            set { Setter("LatchedAlarms", value); }
        }

        public bool GeneralAlarmDeactivationReactivateEnabled
        {
            get { return boolMembers["GeneralAlarmDeactivationReactivateEnabled"]; }
            set { Setter("GeneralAlarmDeactivationReactivateEnabled", value); }
        }

        public int GeneralAlarmDeactivationReactivateInterval
        {
            get { return intMembers["GeneralAlarmDeactivationReactivateInterval"]; }
            set { Setter("GeneralAlarmDeactivationReactivateInterval", value); }
        }

        public bool GeneralAlarmDeactivationFromDevice
        {
            get { return boolMembers["GeneralAlarmDeactivationFromDevice"]; }
            set { Setter("GeneralAlarmDeactivationFromDevice", value); }
        }

        public bool GeneralAlarmDeactivationFromRemote
        {
            get { return boolMembers["GeneralAlarmDeactivationFromRemote"]; }
            set { Setter("GeneralAlarmDeactivationFromRemote", value); }
        }

        public bool GeneralAlarmDeactivationIsAppliedToAcoustic
        {
            get { return boolMembers["GeneralAlarmDeactivationIsAppliedToAcoustic"]; }
            set { Setter("GeneralAlarmDeactivationIsAppliedToAcoustic", value); }
        }

        public bool GeneralAlarmDeactivationIsAppliedToLED
        {
            get { return boolMembers["GeneralAlarmDeactivationIsAppliedToLED"]; }
            set { Setter("GeneralAlarmDeactivationIsAppliedToLED", value); }
        }

        public bool GeneralAlarmDeactivationIsAppliedToSignalOUT
        {
            get { return boolMembers["GeneralAlarmDeactivationIsAppliedToSignalOUT"]; }
            set { Setter("GeneralAlarmDeactivationIsAppliedToSignalOUT", value); }
        }

        /// <summary>
        /// AlarmTimeRestriction is a plain object reference rather than a dictionary member, so it
        /// raises its own change notification and skips the event when the same instance is
        /// assigned again.
        /// </summary>
        public AlarmTimeRestriction AlarmTimeRestriction
        {
            get { return alarmTimeRestriction; }
            set
            {
                // Reference comparison: only replacing the instance raises the change event; edits
                // inside the child object do not.
                if (alarmTimeRestriction == value) return;
                alarmTimeRestriction = value;
                OnPropertyChanged("AlarmTimeRestriction");
            }
        }

        public bool SystemAlarmExternalPowerLost
        {
            get { return boolMembers["SystemAlarmExternalPowerLost"]; }
            set { Setter("SystemAlarmExternalPowerLost", value); }
        }

        public bool SystemAlarmMeasurementError
        {
            get { return boolMembers["SystemAlarmMeasurementError"]; }
            set { Setter("SystemAlarmMeasurementError", value); }
        }

        public bool SystemAlarmConfigurationError
        {
            get { return boolMembers["SystemAlarmConfigurationError"]; }
            set { Setter("SystemAlarmConfigurationError", value); }
        }

        public bool SystemAlarmBatteryLow
        {
            get { return boolMembers["SystemAlarmBatteryLow"]; }
            set { Setter("SystemAlarmBatteryLow", value); }
        }

        public bool SystemAlarmBatteryDischarged
        {
            get { return boolMembers["SystemAlarmBatteryDischarged"]; }
            set { Setter("SystemAlarmBatteryDischarged", value); }
        }

        public bool SystemAlarmActionAcoustic
        {
            get { return boolMembers["SystemAlarmActionAcoustic"]; }
            set { Setter("SystemAlarmActionAcoustic", value); }
        }

        public bool SystemAlarmActionLED
        {
            get { return boolMembers["SystemAlarmActionLED"]; }
            set { Setter("SystemAlarmActionLED", value); }
        }

        public bool SystemAlarmActionSignalOUT
        {
            get { return boolMembers["SystemAlarmActionSignalOUT"]; }
            set { Setter("SystemAlarmActionSignalOUT", value); }
        }

        public int SystemAlarmDelay
        {
            get { return intMembers["SystemAlarmDelay"]; }
            set { Setter("SystemAlarmDelay", value); }
        }

        public Alarms(Configuration aParentConfiguration):base(aParentConfiguration)
        {
            InitializeMembers();
        }

        private void InitializeMembers()
        {
            boolMembers.Add("GeneralAlarmAcoustic",true);
            boolMembers.Add("GeneralAlarmLED", true);
            boolMembers.Add("GeneralAlarmSignalOUT", false);
            // Enums are kept in byteMembers as their byte values and cast back in the getters.
            byteMembers.Add("GeneralAlarmSignalOUTInversion", (byte)SignalOUTActivityTypeEnum.Deactivation);
            boolMembers.Add("AlarmMemoryLimitEnabled", true);
            // The memory limit defaults to 100 and is a byte, so values above 255 cannot be
            // stored.
            byteMembers.Add("AlarmMemoryLimit",(byte)100);
            boolMembers.Add("AlarmMemoryLimitAcoustic", true);
            boolMembers.Add("AlarmMemoryLimitLED", true);
            boolMembers.Add("AlarmMemoryLimitSignalOUT", false);
            boolMembers.Add("LatchedAlarms", false);
            boolMembers.Add("GeneralAlarmDeactivationFromDevice", true);
            boolMembers.Add("GeneralAlarmDeactivationFromRemote", true);
            boolMembers.Add("GeneralAlarmDeactivationIsAppliedToAcoustic", true);
            boolMembers.Add("GeneralAlarmDeactivationIsAppliedToLED", true);
            boolMembers.Add("GeneralAlarmDeactivationIsAppliedToSignalOUT", true);
            boolMembers.Add("GeneralAlarmDeactivationReactivateEnabled", false);
            boolMembers.Add("SystemAlarmExternalPowerLost", false);
            boolMembers.Add("SystemAlarmMeasurementError", false);
            boolMembers.Add("SystemAlarmConfigurationError", false);
            boolMembers.Add("SystemAlarmBatteryLow", false);
            boolMembers.Add("SystemAlarmBatteryDischarged", false);
            boolMembers.Add("SystemAlarmActionAcoustic", false);
            boolMembers.Add("SystemAlarmActionLED", false);
            boolMembers.Add("SystemAlarmActionSignalOUT", false);
            // Delay and reactivation interval are ints with no check in this class; their unit is
            // not fixed here.
            intMembers.Add("SystemAlarmDelay",0);
            intMembers.Add("GeneralAlarmDeactivationReactivateInterval", 0);
            // The time restriction shares the parent configuration with this object so both report
            // to the same owner.
            alarmTimeRestriction = new AlarmTimeRestriction(parentConfiguration);
        }
    }
}
