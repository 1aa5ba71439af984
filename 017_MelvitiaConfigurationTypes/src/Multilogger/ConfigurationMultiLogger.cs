using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Melvitia.Configuration.Types.Resources;
using System.Text.RegularExpressions;
using Melvitia.CommunicationLibraryCommon.Protocols.BeltevoProtocols.MultiloggerProtocol;
using System.Collections.ObjectModel;
using Melvitia.Types;

namespace Melvitia.Configuration.Types.Multilogger
{
    /// <summary>
    /// Trida konfigurace MULTILOGGERu
    /// &#160;
    /// </summary>
    [Serializable]
    [XmlRoot("Configuration-MultiLogger")]
    public class ConfigurationMultiLogger: ConfigurationWithReservation
    {
        #region Konstanty
        const string DEVICE_DESCRIPTION = "DeviceDescription";
        public const string PROP_NAME_RS232_SPEED = "RS232Speed";
        public const string ENERGY_SAVING_MODE = "EnergySavingMode";
        public const string PROP_NAME_LED_OPTION = "LEDOption";
        public const string LED_RED_WITH_SYSTEM_ALARM = "LEDRedWithSystemAlarm";
        public const string LED_RED_WITH_RAM_OVERSTEP = "LEDRedWithRAMOverstep";
        const string COUNTER_ERROR_ON_OVERFLOW = "CounterErrorOnOverflow";
        public const string PROP_NAME_ACOUSTIC_SIGNAL_VOLUME = "AcousticSignalVolume";
        public const string GENERAL_ALARM_ACOUSTIC = "GeneralAlarmAcoustic";
        public const string GENERAL_ALARM_ALARMOUT = "GeneralAlarmAlarmOut";
        public const string GENERAL_ALARM_ALARMOUT_INVERSION = "GeneralAlarmAlarmOutInversion";
        const string GENERAL_ALARM_FORCED_CONFIRMATION = "GeneralAlarmForcedConfirmation";
        public const string GENERAL_ALARM_CONFIRM_FROM_DEVICE = "GeneralAlarmConfirmFromDevice";
        public const string GENERAL_ALARM_CONFIRM_FROM_PC = "GeneralAlarmConfirmFromPC";
        public const string GENERAL_ALARM_CONFIRMATION_MODE = "GeneralAlarmConfirmationMode";
        public const string GENERAL_ALARM_LED = "GeneralAlarmLED";
        public const string PROP_NAME_POWER_ETH_BATTERY_WAKE_UP_INTERVAL = "PowerEthBatteryWakeUpInterval";
        public const string ALARM_TIME_RESTRICTED_ENABLED = "AlarmTimeRestrictedEnabled";
        public const string ALARM_TIME_RESTRICTED_SYSTEM_ALARM = "AlarmTimeRestrictedSystemAlarm";
        public const string ALARM_TIME_RESTRICTED_DAY_MONDAY = "AlarmTimeRestrictedDayMonday";
        public const string ALARM_TIME_RESTRICTED_DAY_TUESDAY = "AlarmTimeRestrictedDayTuesday";
        public const string ALARM_TIME_RESTRICTED_DAY_WEDNESDAY = "AlarmTimeRestrictedDayWednesday";
        public const string ALARM_TIME_RESTRICTED_DAY_THURSDAY = "AlarmTimeRestrictedDayThursday";
        public const string ALARM_TIME_RESTRICTED_DAY_FRIDAY = "AlarmTimeRestrictedDayFriday";
        public const string ALARM_TIME_RESTRICTED_DAY_SATURDAY = "AlarmTimeRestrictedDaySaturday";
        public const string ALARM_TIME_RESTRICTED_DAY_SUNDAY = "AlarmTimeRestrictedDaySunday";
        public const string ALARM_TIME_RESTRICTED_DAILY_TIME_INTERVAL_ENABLED = "AlarmTimeRestrictedDailyTimeIntervalEnabled";
        public const string ALARM_TIME_RESTRICTED_TIME_FROM = "AlarmTimeRestrictedTimeFrom";
        public const string ALARM_TIME_RESTRICTED_TIME_TO = "AlarmTimeRestrictedTimeTo";
        public const string SYSTEM_ALARM_EXTERNAL_POWER_LOST = "SystemAlarmExternalPowerLost";
        public const string SYSTEM_ALARM_DATA_ERROR = "SystemAlarmDataError";
        public const string SYSTEM_ALARM_CONFIG_ERROR = "SystemAlarmConfigError";
        public const string SYSTEM_ALARM_SELF_TEST_ERROR = "SystemAlarmSelfTestError";
        public const string SYSTEM_ALARM_MEMORY_LIMIT_WITH_ACOUSTIC = "SystemAlarmMemoryLimitWithAcoustic";
        public const string SYSTEM_ALARM_MEMORY_LIMIT_WITH_ALARMOUT = "SystemAlarmMemoryLimitWithAlarmOut";
        public const string SYSTEM_ALARM_ACOUSTIC = "SystemAlarmAcoustic";
        public const string SYSTEM_ALARM_ALARMOUT = "SystemAlarmAlarmOut";
        const string SYSTEM_ALARM_DELAY = "SystemAlarmDelay";
        const string MODEL = "Model";
        const string DEALER_ID = "DealerID";
        const string TERMINAL_LANGUAGE = "TerminalLanguage";
        const string RAM_LIMIT = "RAMLimit";
        const string ETHERNET_INTERFACE = "EthernetInerface";
        const string PROP_NAME_ALARM_OUT_INCLUDED = "AlarmOutIncluded";
        const string MODEM_POWER_CONTROLLED = "ModemPowerControlled";
        const string RECORD_ON = "RecordOn";
        const string RECORD_WRITE_METHOD = "RecordWriteMethod";
        const string RECORD_TYPE = "RecordType";
        const string RECORD_START_TIME_MODE = "RecordStartTimeMode";
        const string RECORD_ALARMS = "RecordAlarms";
        const string RECORD_MODE = "RecordMode";
        const string RECORD_BINAR_POLARITY_FOR_CONTROLLING = "RecordBinarPolarityForControlling";
        const string CONF_SAVED_IN_RECORD = "ConfSavedInRecord";
        const string BINARY_STATE_TRUE_DESCRIPTION_A = "BinaryStateTrueDescriptionA";
        const string BINARY_STATE_TRUE_DESCRIPTION_B = "BinaryStateTrueDescriptionB";
        const string BINARY_STATE_FALSE_DESCRIPTION_A = "BinaryStateFalseDescriptionA";
        const string BINARY_STATE_FALSE_DESCRIPTION_B = "BinaryStateFalseDescriptionB";
        const string ATMOSPHERIC_PRESSURE = "AtmosphericPressure";
        const string HOUR_OF_FIRST_RECORD = "HourOfFirstRecord";
        public const string PROP_NAME_ALARM_CONFIRMATION_INTERVAL = "AlarmConfirmationInterval";
        const string TERMINAL_BACKLIGHT_ACTIVITY = "TerminalBacklightActivity";
        const string TERMINAL_BACKLIGHT_INTENSITY = "TerminalBacklightIntensity";
        const string DEVICE_CONF_PIN_PROTECTION = "DeviceConfPINProtection";
        const string TEMPERATURE_UNIT = "TemperatureUnit";
        const string DEACT_PIN_PROTECTION = "DeactPINProtection";
        const string BATTERY_TYPE = "BatteryType";
        const string DELAYD_START_TIME = "DelayedStartTime";
        const string MODEM_FIRST_START = "ModemFirstStart";
        const string MODEM_LAST_START = "ModemLastStart";
        const string DELAYED_START = "DelayedStart";
        const string MENU_PIN = "MenuPIN";
        const string DEACT_PIN = "DeactPIN";
        const string PRESSURE_CORRECTION = "PressureCorrection";
        const string CALIBRATION_EXPIRATION = "CalibrationExpiration";
        const string CALIBRATION_INTERVAL = "CalibrationInterval";
        const string CFR21_PART11 = "CFR21Part11";
        const string POWER_OFF_FROM_TERMINAL = "PowerOffFromTerminal";
        const string LED_FLASH_POWER_FROM_BATTERY = "LEDFlashPowerFromBattery";
        const string LOW_VOLTAGE = "LowVoltage";
        const string SECTIONS = "Sections";
        const string SWITCHTED_ON = "SwitchedOn";
        const string POWER_ETH_BATTERY_ENABLED = "PowerEthBatteryEnabled";
        const string POWER_ETH_BATTERY_ON_ALARM = "PowerEthBatteryOnAlarm";
        #endregion

        #region Sub - classes
        private ObservableCollection<ChannelMultilogger> chans;
        private SecurityWithUsers security;
        #endregion

        #region Debug only
        [XmlIgnore]
        public bool LowVoltage
        {
            get { return boolMembers[LOW_VOLTAGE]; }
            set { Setter(LOW_VOLTAGE, value); }
        }
        #endregion

        public EepromSectionsEnum Sections
        {
            get { return (EepromSectionsEnum)byteMembers[SECTIONS]; }
            set { Setter(SECTIONS, (byte)value); }
        }

        public bool SwitchedOn
        {
            get { return boolMembers[SWITCHTED_ON]; }
            set { Setter(SWITCHTED_ON, value); }
        }

        public byte DealerID
        {
            get { return byteMembers[DEALER_ID]; }
            set { Setter(DEALER_ID, value); }
        }

        public DataMemoryCapacityEnum DatamemoryCapacity { get; set; }

        [XmlIgnore]
        public string DataMemoryCapacityBinding
        {
            get { return DatamemoryCapacity.ToString(); }
        }

        public bool EthernetInterface
        {
            get { return boolMembers[ETHERNET_INTERFACE]; }
            set { Setter(ETHERNET_INTERFACE, value); }
        }

        public bool AlarmOutIncluded
        {
            get { return boolMembers[PROP_NAME_ALARM_OUT_INCLUDED]; }
            set { Setter(PROP_NAME_ALARM_OUT_INCLUDED, value); }
        }

        public bool ModemPowerControlled
        {
            get { return boolMembers[MODEM_POWER_CONTROLLED]; }
            set { Setter(MODEM_POWER_CONTROLLED, value); }
        }

        public RS232SpeedEnum RS232Speed
        {
            get { return (RS232SpeedEnum)byteMembers[PROP_NAME_RS232_SPEED]; }
            set { Setter(PROP_NAME_RS232_SPEED, (byte)value); }
        }
    
        public String Model
        {
            get { return stringMembers[MODEL]; }
            set
            {
                // The limit check allows up to 8 characters, but on failure the value is stored
                // cut to 7 characters before the exception. The caller therefore sees both a
                // changed value and an exception.
                if (value.Length > 8)
                {
                    // Substring(0, 7) keeps the first 7 characters. For example, "ABCDEFGHIJ" is
                    // stored as "ABCDEFG".
                    Setter(MODEL, value.Substring(0, 7));
                    throw new ArgumentException(string.Format("Input string length is greater than limit {0}.", 8));
                }

                Setter(MODEL, value);
            }
        }

         /// <summary>
        /// Popisek zarizeni
        /// </summary>
        public override string DeviceDescription
        {
            get { return stringMembers[DEVICE_DESCRIPTION]; }
            set
            {
                Setter(DEVICE_DESCRIPTION, value); 
            }
        }    
      
        /// <summary>
        /// Timezone
        /// </summary>
        public TimeZone TimeZone { get; private set; }

        public TemperatureUnitEnum TemperatureUnit
        {
            get { return (TemperatureUnitEnum)byteMembers[TEMPERATURE_UNIT]; }
            set { Setter(TEMPERATURE_UNIT, (byte)value); }
        }

        public bool DeviceConfPINProtection { get { return boolMembers[DEVICE_CONF_PIN_PROTECTION]; }
            set { Setter(DEVICE_CONF_PIN_PROTECTION, value); }
        }

        public BatteryTypeEnum BatteryType { get { return (BatteryTypeEnum)byteMembers[BATTERY_TYPE]; }
            set { Setter(BATTERY_TYPE, (byte)value); }
        }

        public bool DelayedStart { get { return boolMembers[DELAYED_START]; }
            set { Setter(DELAYED_START, value); } 
        }

        public bool EnergySavingMode { get { return boolMembers[ENERGY_SAVING_MODE]; }
            set { Setter(ENERGY_SAVING_MODE, value); }
        }

        public bool DeactPINProtection { get { return boolMembers[DEACT_PIN_PROTECTION]; }
            set { Setter(DEACT_PIN_PROTECTION, value); }
        }

        public bool CFR21Part11 { get { return boolMembers[CFR21_PART11]; }
            set { Setter(CFR21_PART11, value); } 
        }

        [XmlElement("LEDOptionRedOrange")]
        public LEDOptionEnum LEDOption
        {
            get { return (LEDOptionEnum)byteMembers[PROP_NAME_LED_OPTION]; }
            set { Setter(PROP_NAME_LED_OPTION, (byte)value); }
        }

        public bool LEDFlashPowerFromBattery { get { return boolMembers[LED_FLASH_POWER_FROM_BATTERY]; }
            set { Setter(LED_FLASH_POWER_FROM_BATTERY, value); }
        }

        public bool LEDRedWithSystemAlarm { get { return boolMembers[LED_RED_WITH_SYSTEM_ALARM]; }
            set { Setter(LED_RED_WITH_SYSTEM_ALARM, value); }
        }

        public bool LEDRedWithRAMOverstep { get { return boolMembers[LED_RED_WITH_RAM_OVERSTEP]; }
            set { Setter(LED_RED_WITH_RAM_OVERSTEP, value); }
        }

        public bool PowerOffFromTerminal { get { return boolMembers[POWER_OFF_FROM_TERMINAL]; }
            set { Setter(POWER_OFF_FROM_TERMINAL, value); }
        }

        public bool CounterErrorOnOverflow { get { return boolMembers[COUNTER_ERROR_ON_OVERFLOW]; }
            set { Setter(COUNTER_ERROR_ON_OVERFLOW, value); }
        }

        public AcousticSignalVolumeEnum AcousticSignalVolume
        {
            get { return (AcousticSignalVolumeEnum)byteMembers[PROP_NAME_ACOUSTIC_SIGNAL_VOLUME]; }
            set { Setter(PROP_NAME_ACOUSTIC_SIGNAL_VOLUME, (byte)value); }
        }

        [XmlElement("MenuPINValue")]
        public ushort MenuPIN
        {
            get { return ushortMembers[MENU_PIN]; }
            set
            {
                // A PIN above 9999 is reset to 0 before throwing, which MenuPINEnabled treats as
                // no PIN set.
                if (value > 9999)
                {
                    Setter(MENU_PIN, (ushort)0);
                    throw new ArgumentOutOfRangeException(StrLocal.ExcMessage20);
                }
                Setter(MENU_PIN, value);
            }
        }
    
        [XmlElement("DeactPINValue")]
        public ushort DeactPIN
        {
            get { return ushortMembers[DEACT_PIN]; }
            set
            {
                // An out-of-range deactivation PIN is stored as 0 before the exception is thrown.
                if (value > 9999)
                {
                    Setter(DEACT_PIN, (ushort)0);
                    throw new ArgumentOutOfRangeException(StrLocal.ExcMessage20);
                }
                Setter(DEACT_PIN, value);
            }
        }

        public bool GeneralAlarmAcoustic { get { return boolMembers[GENERAL_ALARM_ACOUSTIC]; }
            set { Setter(GENERAL_ALARM_ACOUSTIC, value); }
        }

        public bool GeneralAlarmAlarmOut { get { return boolMembers[GENERAL_ALARM_ALARMOUT]; }
            set { Setter(GENERAL_ALARM_ALARMOUT, value); }
        }

        public SignalOUTActivityTypeEnum GeneralAlarmAlarmOutInversion
        {
            get { return (SignalOUTActivityTypeEnum)byteMembers[GENERAL_ALARM_ALARMOUT_INVERSION]; }
            set { Setter(GENERAL_ALARM_ALARMOUT_INVERSION, (byte)value); }
        }

        public bool GeneralAlarmForcedConfirmation { get { return boolMembers[GENERAL_ALARM_FORCED_CONFIRMATION]; }
            set { Setter(GENERAL_ALARM_FORCED_CONFIRMATION, value); }
        }

        public bool GeneralAlarmConfirmFromDevice { get { return boolMembers[GENERAL_ALARM_CONFIRM_FROM_DEVICE]; }
            set { Setter(GENERAL_ALARM_CONFIRM_FROM_DEVICE, value); }
        }

        public bool GeneralAlarmConfirmFromPC { get { return boolMembers[GENERAL_ALARM_CONFIRM_FROM_PC]; }
            set { Setter(GENERAL_ALARM_CONFIRM_FROM_PC, value); }
        }

        public AlarmSignalConfirmationEnum GeneralAlarmConfirmationMode
        {
            get { return (AlarmSignalConfirmationEnum)byteMembers[GENERAL_ALARM_CONFIRMATION_MODE]; }
            set { Setter(GENERAL_ALARM_CONFIRMATION_MODE, (byte)value);}
        }

        public bool GeneralAlarmLED { get { return boolMembers[GENERAL_ALARM_LED]; }
            set { Setter(GENERAL_ALARM_LED, value); }
        }

        public bool PowerEthBatteryEnabled { get { return boolMembers[POWER_ETH_BATTERY_ENABLED]; }
            set { Setter(POWER_ETH_BATTERY_ENABLED, value); }
        }

        public bool PowerEthBatteryOnAlarm { get { return boolMembers[POWER_ETH_BATTERY_ON_ALARM]; }
            set { Setter(POWER_ETH_BATTERY_ON_ALARM, value); }
        }

        public byte PowerEthBatteryWakeUpInterval
        {
            get { return byteMembers[PROP_NAME_POWER_ETH_BATTERY_WAKE_UP_INTERVAL]; }
            set { Setter(PROP_NAME_POWER_ETH_BATTERY_WAKE_UP_INTERVAL, value); }
        }

        public bool AlarmTimeRestrictedEnabled { get { return boolMembers[ALARM_TIME_RESTRICTED_ENABLED]; }
            set { Setter(ALARM_TIME_RESTRICTED_ENABLED, value); }
        }

        public bool AlarmTimeRestrictedSystemAlarm { get { return boolMembers[ALARM_TIME_RESTRICTED_SYSTEM_ALARM]; }
            set { Setter(ALARM_TIME_RESTRICTED_SYSTEM_ALARM, value); }
        }

        public bool AlarmTimeRestrictedDayMonday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_MONDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_MONDAY, value); }
        }

        public bool AlarmTimeRestrictedDayTuesday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_TUESDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_TUESDAY, value); }
        }

        public bool AlarmTimeRestrictedDayWednesday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_WEDNESDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_WEDNESDAY, value); }
        }

        public bool AlarmTimeRestrictedDayThursday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_THURSDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_THURSDAY, value); }
        }

        public bool AlarmTimeRestrictedDayFriday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_FRIDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_FRIDAY, value); }
        }

        public bool AlarmTimeRestrictedDaySaturday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_SATURDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_SATURDAY, value); }
        }

        public bool AlarmTimeRestrictedDaySunday { get { return boolMembers[ALARM_TIME_RESTRICTED_DAY_SUNDAY]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAY_SUNDAY, value); }
        }

        public bool AlarmTimeRestrictedDailyTimeIntervalEnabled
        {
            get { return boolMembers[ALARM_TIME_RESTRICTED_DAILY_TIME_INTERVAL_ENABLED]; }
            set { Setter(ALARM_TIME_RESTRICTED_DAILY_TIME_INTERVAL_ENABLED, value); }
        }

        public TimeSpan AlarmTimeRestrictedTimeFrom
        {
            get { return timeSpanMembers[ALARM_TIME_RESTRICTED_TIME_FROM]; }
            // Changing either end of the time range also raises a change for the other end,
            // because each end is validated against the other.
            set { Setter(ALARM_TIME_RESTRICTED_TIME_FROM, value);
                  OnPropertyChanged(ALARM_TIME_RESTRICTED_TIME_TO);
            }
        }

        public TimeSpan AlarmTimeRestrictedTimeTo
        {
            get { return timeSpanMembers[ALARM_TIME_RESTRICTED_TIME_TO]; }
            // Raises a change for the start time as well, so its validation against this end is
            // run again.
            set { Setter(ALARM_TIME_RESTRICTED_TIME_TO, value);
                  OnPropertyChanged(ALARM_TIME_RESTRICTED_TIME_FROM);
            }
        }

        public bool SystemAlarmExternalPowerLost { get { return boolMembers[SYSTEM_ALARM_EXTERNAL_POWER_LOST]; }
            set { Setter(SYSTEM_ALARM_EXTERNAL_POWER_LOST, value); }
        }

       public bool SystemAlarmDataError { get { return boolMembers[SYSTEM_ALARM_DATA_ERROR]; }
            set { Setter(SYSTEM_ALARM_DATA_ERROR, value); }
        }

        public bool SystemAlarmConfigError { get { return boolMembers[SYSTEM_ALARM_CONFIG_ERROR]; }
            set { Setter(SYSTEM_ALARM_CONFIG_ERROR, value); }
        }

        public bool SystemAlarmSelfTestError { get { return boolMembers[SYSTEM_ALARM_SELF_TEST_ERROR]; }
            set { Setter(SYSTEM_ALARM_SELF_TEST_ERROR, value); } 
        }

        public bool SystemAlarmMemoryLimitWithAcoustic { get { return boolMembers[SYSTEM_ALARM_MEMORY_LIMIT_WITH_ACOUSTIC]; }
            set { Setter(SYSTEM_ALARM_MEMORY_LIMIT_WITH_ACOUSTIC, value); }
        }

        public bool SystemAlarmMemoryLimitWithAlarmOut { get { return boolMembers[SYSTEM_ALARM_MEMORY_LIMIT_WITH_ALARMOUT]; }
            set { Setter(SYSTEM_ALARM_MEMORY_LIMIT_WITH_ALARMOUT, value); }
        }

        public bool SystemAlarmAcoustic { get { return boolMembers[SYSTEM_ALARM_ACOUSTIC]; }
            set { Setter(SYSTEM_ALARM_ACOUSTIC, value); }
        }

        public bool SystemAlarmAlarmOut { get { return boolMembers[SYSTEM_ALARM_ALARMOUT]; }
            set { Setter(SYSTEM_ALARM_ALARMOUT, value); }
        }

        public int SystemAlarmDelay
        {
            get { return intMembers[SYSTEM_ALARM_DELAY]; }
            set { Setter(SYSTEM_ALARM_DELAY, value); }
        }

        public TerminalLanguageEnum TerminalLanguage { get { return (TerminalLanguageEnum)byteMembers[TERMINAL_LANGUAGE]; }
            set { Setter(TERMINAL_LANGUAGE, (byte)value); }
        }

        public byte RAMLimit
        {
            get
            {
                return byteMembers[RAM_LIMIT];
            }
            set
            {
                // Values above 100 are clamped to 100 and still throw, so the stored value stays
                // at most 100.
                if (value > 100)
                {
                    Setter(RAM_LIMIT, (byte)100);
                    throw new ArgumentOutOfRangeException(StrLocal.ExcMessage21);
                }
                Setter(RAM_LIMIT, value);
            }
        }

        public bool RecordOn {
            get { return boolMembers[RECORD_ON]; }
            set 
            {
              Setter(RECORD_ON, value);
            }             
        }      

        public RecordWriteMethodEnum RecordWriteMethod
        {
            get { return (RecordWriteMethodEnum)byteMembers[RECORD_WRITE_METHOD]; }
            set { Setter(RECORD_WRITE_METHOD, (byte)value); }
        }

        public RecordTypeEnum RecordType
        {
            get { return (RecordTypeEnum)byteMembers[RECORD_TYPE]; }
            set { Setter(RECORD_TYPE, (byte)value); }
        }

        public RecordStartTimeModeEnum RecordStartTimeMode
        {
            get { return (RecordStartTimeModeEnum)byteMembers[RECORD_START_TIME_MODE]; }
            set { Setter(RECORD_START_TIME_MODE, (byte)value); }
        }

        public bool RecordAlarms { get { return boolMembers[RECORD_ALARMS]; }
            set { Setter(RECORD_ALARMS, value); }
        }
 
        public RecordModeEnum RecordMode { get { return (RecordModeEnum)byteMembers[RECORD_MODE]; }
            set { Setter(RECORD_MODE, (byte)value); }
        }

        public RecordBinarPolarityForControllingEnum RecordBinarPolarityForControlling { get; set; }

        public bool ConfSavedInRecord
        {
            get { return boolMembers[CONF_SAVED_IN_RECORD]; }
            set { Setter(CONF_SAVED_IN_RECORD, value); }
        }

        public RecordInterval RecordInterval { get; set; }

        public String BinaryStateTrueDescriptionA
        {
            get { return stringMembers[BINARY_STATE_TRUE_DESCRIPTION_A]; }
            set
            {
                // Longer texts are stored cut to 7 characters and then throw. Validation
                // separately checks against a limit of 8.
                if (value.Length > 7)
                {
                    Setter(BINARY_STATE_TRUE_DESCRIPTION_A, value.Substring(0, 7));
                    throw new ArgumentOutOfRangeException(string.Format(StrLocal.ExcMessage19, 7));
                }
                Setter(BINARY_STATE_TRUE_DESCRIPTION_A, value);
            }
        }

        public String BinaryStateTrueDescriptionB
        {
            get { return stringMembers[BINARY_STATE_TRUE_DESCRIPTION_B]; }
            set
            {
                if (value.Length > 7)
                {
                    Setter(BINARY_STATE_TRUE_DESCRIPTION_B, value.Substring(0, 7));
                    throw new ArgumentOutOfRangeException(string.Format(StrLocal.ExcMessage19, 7));
                }
                Setter(BINARY_STATE_TRUE_DESCRIPTION_B, value);
            }
        }

        public String BinaryStateFalseDescriptionA
        {
            get { return stringMembers[BINARY_STATE_FALSE_DESCRIPTION_A]; }
            set
            {
                if (value.Length > 7)
                {
                    Setter(BINARY_STATE_FALSE_DESCRIPTION_A, value.Substring(0, 7));
                    throw new ArgumentOutOfRangeException(string.Format(StrLocal.ExcMessage19, 7));
                }
                Setter(BINARY_STATE_FALSE_DESCRIPTION_A, value);
            }
        }  

        public String BinaryStateFalseDescriptionB
        {
            get { return stringMembers[BINARY_STATE_FALSE_DESCRIPTION_B]; }
            set
            {
                if (value.Length > 7)
                {
                    Setter(BINARY_STATE_FALSE_DESCRIPTION_B, value.Substring(0, 7));
                    throw new ArgumentOutOfRangeException(string.Format(StrLocal.ExcMessage19, 7));
                }
                Setter(BINARY_STATE_FALSE_DESCRIPTION_B, value);
            }
        }


        public float AtmosphericPressure
        {
            get { return floatMembers[ATMOSPHERIC_PRESSURE]; }
            set { Setter(ATMOSPHERIC_PRESSURE, value); }
        }

        public PressureUnit PressureUnit { get; set; }

        public CO2MeasureInterval CO2MeasureInterval { get; set; }

        public byte HourOfFirstRecord
        {
            get { return byteMembers[HOUR_OF_FIRST_RECORD]; }
            set { Setter(HOUR_OF_FIRST_RECORD, value); }
        }

        public byte AlarmConfirmationInterval
        {
            get { return byteMembers[PROP_NAME_ALARM_CONFIRMATION_INTERVAL]; }
            set { Setter(PROP_NAME_ALARM_CONFIRMATION_INTERVAL, value); }
        }
     
        public LCDActivityEnum TerminalBacklightActivity
        {
            get { return (LCDActivityEnum)byteMembers[TERMINAL_BACKLIGHT_ACTIVITY]; }
            set { Setter(TERMINAL_BACKLIGHT_ACTIVITY, (byte)value); }
        }

        public LCDIntensityEnum TerminalBacklightIntensity
        {
            get { return (LCDIntensityEnum)byteMembers[TERMINAL_BACKLIGHT_INTENSITY]; }
            set { Setter(TERMINAL_BACKLIGHT_INTENSITY, (byte)value); }
        }

        public DateTime DelayedStartTime
        {
            get { return dateTimeMembers[DELAYD_START_TIME]; }
            set { Setter(DELAYD_START_TIME, value); }
        }

        public ModemWakeUpInterval ModemWakeUpInterval { get; set; }

        public byte ModemFirstStart
        {
            get { return byteMembers[MODEM_FIRST_START]; }
            set { Setter(MODEM_FIRST_START, value); }
        }

        public byte ModemLastStart
        {
            get { return byteMembers[MODEM_LAST_START]; }
            set { Setter(MODEM_LAST_START, value); }
        }

        public float PressureCorrection
        {
            get { return floatMembers[PRESSURE_CORRECTION]; }
            set { Setter(PRESSURE_CORRECTION, value); }
        }

        public DateTime CalibrationExpiration
        {
            get { return dateTimeMembers[CALIBRATION_EXPIRATION]; }
            set { Setter(CALIBRATION_EXPIRATION, value); }
        }

        public byte CalibrationInterval
        {
            get { return byteMembers[CALIBRATION_INTERVAL]; }
            set { Setter(CALIBRATION_INTERVAL, value); }
        }

        public List<DeviceInput> Inputs { get; set; }

        public ObservableCollection<ChannelMultilogger> Channels
        {
            get { return chans; }
            set
            {
                chans = value;
                OnPropertyChanged("Channels");
            }
        }

        /// <summary>
        /// Get channel with the same physical number.
        /// &#160;
        /// </summary>
        /// <param name="physicalNumber">
        /// Channel physical number
        /// &#160;
        /// </param>
        /// <returns>
        /// Returns found channel, null otherwise.
        /// &#160;
        /// </returns>
        public ChannelMultilogger GetChannelPhysNumber(int physicalNumber)
        {
            // Throws if Channels is null. With no match it returns null.
            return Channels.FirstOrDefault(o => o.Number == physicalNumber);
        }

        public SecurityWithUsers Security
        {
            get { return security; }
            set { security = value; }
        }

        public CalibrationConstants CalibConsts { get; set; }
        public ServiceInformation ServiceInfo { get; set; }
        public XPortMultilogger XPort { get; set; }

        /// <summary>
        /// Each key must be added exactly once, because Dictionary.Add throws on a duplicate. A new
        /// property needs its key added here, or its getter will throw KeyNotFoundException.
        /// </summary>
        private void InitializeMembers()
        {
            //string members
            stringMembers.Add(DEVICE_DESCRIPTION, StrLocal.InputTypeNA);
            stringMembers.Add(MODEL, "0");
            stringMembers.Add(BINARY_STATE_TRUE_DESCRIPTION_A, StrLocal.TrueDesc);
            stringMembers.Add(BINARY_STATE_TRUE_DESCRIPTION_B, StrLocal.TrueDesc);
            stringMembers.Add(BINARY_STATE_FALSE_DESCRIPTION_A, StrLocal.FalseDesc);
            stringMembers.Add(BINARY_STATE_FALSE_DESCRIPTION_B, StrLocal.FalseDesc);

            //Bool members
            boolMembers.Add(ETHERNET_INTERFACE, false);
            boolMembers.Add(PROP_NAME_ALARM_OUT_INCLUDED, true);
            boolMembers.Add(MODEM_POWER_CONTROLLED, false);
            boolMembers.Add(DEVICE_CONF_PIN_PROTECTION, false);
            boolMembers.Add(DELAYED_START, false);
            boolMembers.Add(ENERGY_SAVING_MODE, false);
            boolMembers.Add(DEACT_PIN_PROTECTION, false);
            boolMembers.Add(CFR21_PART11, false);
            boolMembers.Add(LED_FLASH_POWER_FROM_BATTERY, false);
            boolMembers.Add(LED_RED_WITH_SYSTEM_ALARM, true);
            boolMembers.Add(LED_RED_WITH_RAM_OVERSTEP, true);
            boolMembers.Add(POWER_OFF_FROM_TERMINAL, true);
            boolMembers.Add(COUNTER_ERROR_ON_OVERFLOW, true);
            boolMembers.Add(GENERAL_ALARM_ACOUSTIC, true);
            boolMembers.Add(GENERAL_ALARM_ALARMOUT, true);
            boolMembers.Add(GENERAL_ALARM_FORCED_CONFIRMATION, false);
            boolMembers.Add(GENERAL_ALARM_CONFIRM_FROM_DEVICE, true);
            boolMembers.Add(GENERAL_ALARM_CONFIRM_FROM_PC, true);
            boolMembers.Add(GENERAL_ALARM_LED, true);
            boolMembers.Add(SYSTEM_ALARM_EXTERNAL_POWER_LOST, true);
            boolMembers.Add(SYSTEM_ALARM_DATA_ERROR, true);
            boolMembers.Add(SYSTEM_ALARM_CONFIG_ERROR, false);
            boolMembers.Add(SYSTEM_ALARM_SELF_TEST_ERROR, false);
            boolMembers.Add(SYSTEM_ALARM_MEMORY_LIMIT_WITH_ACOUSTIC, true);
            boolMembers.Add(SYSTEM_ALARM_MEMORY_LIMIT_WITH_ALARMOUT, true);
            boolMembers.Add(SYSTEM_ALARM_ACOUSTIC, true);
            boolMembers.Add(SYSTEM_ALARM_ALARMOUT, true);
            boolMembers.Add(POWER_ETH_BATTERY_ENABLED, false);
            boolMembers.Add(POWER_ETH_BATTERY_ON_ALARM, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_ENABLED, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_SYSTEM_ALARM, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_MONDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_TUESDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_WEDNESDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_THURSDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_FRIDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_SATURDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAY_SUNDAY, false);
            boolMembers.Add(ALARM_TIME_RESTRICTED_DAILY_TIME_INTERVAL_ENABLED, false);
            boolMembers.Add(RECORD_ON, false);
            boolMembers.Add(RECORD_ALARMS, true);
            boolMembers.Add(CONF_SAVED_IN_RECORD, false);
            boolMembers.Add(LOW_VOLTAGE, true);
            boolMembers.Add(SWITCHTED_ON, false);

            //byte members
            byteMembers.Add(DEALER_ID, 0);
            byteMembers.Add(PROP_NAME_RS232_SPEED, 1);
            byteMembers.Add(TEMPERATURE_UNIT, 0);
            byteMembers.Add(BATTERY_TYPE, 0);
            byteMembers.Add(PROP_NAME_LED_OPTION, 1);
            byteMembers.Add(PROP_NAME_ACOUSTIC_SIGNAL_VOLUME, 1);
            byteMembers.Add(GENERAL_ALARM_CONFIRMATION_MODE, 1);
            byteMembers.Add(GENERAL_ALARM_ALARMOUT_INVERSION, 0);
            byteMembers.Add(TERMINAL_LANGUAGE, 1);
            // The default RAM limit of 100 is the highest value the setter and validation accept.
            byteMembers.Add(RAM_LIMIT, 100);
            byteMembers.Add(RECORD_WRITE_METHOD, 0);
            byteMembers.Add(RECORD_TYPE, 0);
            byteMembers.Add(RECORD_START_TIME_MODE, 0);
            byteMembers.Add(RECORD_MODE, 0);
            byteMembers.Add(HOUR_OF_FIRST_RECORD, 0);
            byteMembers.Add(PROP_NAME_ALARM_CONFIRMATION_INTERVAL, 0);
            byteMembers.Add(TERMINAL_BACKLIGHT_ACTIVITY, 7);
            byteMembers.Add(TERMINAL_BACKLIGHT_INTENSITY , 16);
            byteMembers.Add(MODEM_FIRST_START, 0);
            byteMembers.Add(MODEM_LAST_START, 0);
            byteMembers.Add(CALIBRATION_INTERVAL, 12);
            byteMembers.Add(SECTIONS, 1);
            // 0xFF is 255, the largest byte value.
            byteMembers.Add(PROP_NAME_POWER_ETH_BATTERY_WAKE_UP_INTERVAL, 0xFF);

            //int members
            intMembers.Add(SYSTEM_ALARM_DELAY, 0);

            //ushort members
            ushortMembers.Add(MENU_PIN, 0);
            ushortMembers.Add(DEACT_PIN, 0);

            //float members
            floatMembers.Add(ATMOSPHERIC_PRESSURE, 1000);
            floatMembers.Add(PRESSURE_CORRECTION, 0);

            //DateTime
            dateTimeMembers.Add(DELAYD_START_TIME, new DateTime(2014, 1, 1));
            dateTimeMembers.Add(CALIBRATION_EXPIRATION, new DateTime(2014, 1, 1));

            //TimeSpan
            timeSpanMembers.Add(ALARM_TIME_RESTRICTED_TIME_FROM, new TimeSpan(0));
            timeSpanMembers.Add(ALARM_TIME_RESTRICTED_TIME_TO, new TimeSpan(0));

            DatamemoryCapacity = DataMemoryCapacityEnum.mb2;
            TimeZone = new TimeZone(0, this);
            RecordInterval = new RecordInterval(0, this);
            PressureUnit = new PressureUnit(0, this);
            CO2MeasureInterval = new CO2MeasureInterval(0, this);
            ModemWakeUpInterval = new ModemWakeUpInterval(this);
            Inputs = new List<DeviceInput>();
            // Channels is assigned through its property, so a property-changed notification is
            // raised during construction.
            Channels = new ObservableCollection<ChannelMultilogger>();
            Security = new SecurityWithUsers(this);
            // Calibration constants and service info start as null, so callers must handle a
            // missing value.
            CalibConsts = null;
            ServiceInfo = null;
            XPort = new XPortMultilogger(this);
            ValidationError = new ValidationError();
        }

        /// <summary>
        /// Check whether MenuPIN is enabled.
        /// </summary>
        /// <returns></returns>
        public bool MenuPINEnabled()
        {
            // A MenuPIN of 0 means no menu PIN is set, which is the default.
            return MenuPIN != 0;
        }

        public ConfigurationMultiLogger()
        {
            InitializeMembers();
        }

        private readonly string[] validatedProperties = new string[]
        {
            DEVICE_DESCRIPTION,
            DEVICE_CONF_PIN_PROTECTION,
            MENU_PIN, 
            RAM_LIMIT,
            ALARM_TIME_RESTRICTED_TIME_FROM,
            ALARM_TIME_RESTRICTED_TIME_TO,
            BINARY_STATE_TRUE_DESCRIPTION_A,
            BINARY_STATE_TRUE_DESCRIPTION_B,
            BINARY_STATE_FALSE_DESCRIPTION_A,
            BINARY_STATE_FALSE_DESCRIPTION_B,
            CALIBRATION_INTERVAL,
            MODEM_FIRST_START,
            MODEM_LAST_START,
            "Inputs",
            "Channels",
            "Security",
            "XPort"
        };
        /// <summary>
        /// Validuje vsechny vlastnosti
        /// </summary>
        /// <returns>vraci true, pokud je vse validni</returns>
        public override bool Validate()
        {
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

            /// <summary>
        /// Vraci chybu v aPropertyName
        /// </summary>
        /// <param name="aPropertyName">jmeno property</param>
        /// <param name="aValidationType">typ validace</param>
        /// <returns>vraceni popisu chyby nebo nuly</returns>
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string lErrorValidation = null;

            switch (aPropertyName)
            {
                case DEVICE_DESCRIPTION:
                    lErrorValidation = ConfigurationValidation.ValidateString(DeviceDescription, 32, DevType.Multilogger);
                    break;

                // The PIN protection rule and the child collections are checked only during
                // whole-class validation, not when a single property changes.
                case DEVICE_CONF_PIN_PROTECTION:
                    if (aValidationType == ValidationType.globalClassValidation)
                        lErrorValidation = ValidateDeviceConfPINProtection();
                    break;

                case MENU_PIN:
                    if (MenuPINEnabled())
                        lErrorValidation = ValidatePIN(MenuPIN);
                    break;

                case RAM_LIMIT:
                    lErrorValidation = ValidateRAMLimit();
                    break;

                case ALARM_TIME_RESTRICTED_TIME_FROM:
                    lErrorValidation = ValidateTimeRangeSyntax(AlarmTimeRestrictedTimeFrom);
                    if (lErrorValidation != null)
                    {
                        break;
                    }
                    lErrorValidation = ValidateTimeRangeInterval(AlarmTimeRestrictedTimeFrom, AlarmTimeRestrictedTimeTo);
                    break;

                case ALARM_TIME_RESTRICTED_TIME_TO:
                    lErrorValidation = ValidateTimeRangeSyntax(AlarmTimeRestrictedTimeTo);
                    if (lErrorValidation != null)
                    {
                        break;
                    }
                    lErrorValidation = ValidateTimeRangeInterval(AlarmTimeRestrictedTimeFrom, AlarmTimeRestrictedTimeTo);
                    break;

                case BINARY_STATE_TRUE_DESCRIPTION_A:
                    lErrorValidation = ConfigurationValidation.ValidateString(BinaryStateTrueDescriptionA, 8, DevType.Multilogger);
                    break;

                case BINARY_STATE_TRUE_DESCRIPTION_B:
                    lErrorValidation = ConfigurationValidation.ValidateString(BinaryStateTrueDescriptionB, 8, DevType.Multilogger);
                    break;

                case BINARY_STATE_FALSE_DESCRIPTION_A:
                    lErrorValidation = ConfigurationValidation.ValidateString(BinaryStateFalseDescriptionA, 8, DevType.Multilogger);
                    break;

                case BINARY_STATE_FALSE_DESCRIPTION_B:
                    lErrorValidation = ConfigurationValidation.ValidateString(BinaryStateFalseDescriptionB, 8, DevType.Multilogger);
                    break;

                case CALIBRATION_INTERVAL:
                    lErrorValidation = ValidateCalibrationInterval(CalibrationInterval);
                    break;

                case MODEM_FIRST_START:
                    lErrorValidation = ValidateModemStart(ModemFirstStart);
                    break;


                case MODEM_LAST_START:
                    lErrorValidation = ValidateModemStart(ModemLastStart);
                    break;
                
                // Errors from the inputs go into ValidationError, not into the returned string, so
                // this case always returns null.
                case "Inputs":
                    if (aValidationType == ValidationType.globalClassValidation)
                        ValidateInputs();
                    break;

                case "Channels":
                    if (aValidationType == ValidationType.globalClassValidation)
                        ValidateChannels();
                    break;

                case "Security":
                    if (aValidationType == ValidationType.globalClassValidation)
                        ValidateSecurity();
                    break;

                case "XPort":
                    if (aValidationType == ValidationType.globalClassValidation)
                        ValidateXPort();
                    break;
            }

            return lErrorValidation;
        }

        /// <summary>
        /// When protection is on with users enabled, a valid user PIN must exist. Without users,
        /// the menu PIN must be between 1 and 9999. When protection is off, or Security is null,
        /// the check passes.
        /// </summary>
        private string ValidateDeviceConfPINProtection()
        {
            if (DeviceConfPINProtection && Security != null)
            {
                if (Security.Enabled == true)
                {
                    if (!Security.ValidPINExists()) return StrLocal.ExcMessage22;
                }
                else
                    return ValidatePIN(MenuPIN);
            }

            return null;
        }

        private string ValidatePIN(uint aValue)
        {
            // Zero counts as invalid here, even though the setter accepts it and uses it to mean
            // disabled.
            if (aValue == 0 || aValue > 9999)
            {
                return StrLocal.ExcMessage23;
            }

            return null;
        }

        private string ValidateRAMLimit()
        {
            if (RAMLimit > 100)
            {
                return StrLocal.ExcMessage24;
            }

            return null;
        }

        private string ValidateModemStart(byte aValue)
        {
            // The modem start hour must be between 0 and 23.
            if (aValue > 23)
            {
                return StrLocal.ExcMessage25;
            }

            return null;
        }

        private string ValidateCalibrationInterval(byte aValue)
        {
            // A calibration interval of 0 is rejected, and the default is 12.
            if (aValue == 0)
            {
                return StrLocal.ExcMessage26;
            }

            return null;
        }

        private string ValidateTimeRangeSyntax(TimeSpan aValue)
        {
            // Accepts only TimeSpan text in the form hh:mm:ss. A value of one day or more, or one
            // with fractional seconds, prints differently and fails. For example, 1.02:00:00
            // fails.
            Regex pattern = new Regex(@"^\d{2}\:\d{2}\:\d{2}$", RegexOptions.IgnorePatternWhitespace);
            if (!pattern.IsMatch(aValue.ToString()))
            {
                return StrLocal.ExcMessage27;
            }
            return null;
        }

        private string ValidateTimeRangeInterval(TimeSpan aStart, TimeSpan aEnd)
        {
            // Start equal to end is allowed. Only a start later than the end fails.
            if (aStart.CompareTo(aEnd) == 1)
            {
                return StrLocal.ExcMessage28;
            }
            else
            {
                return null;
            }
        }

        private void ValidateInputs()
        {
            foreach (DeviceInput input in Inputs)
            {
                if (!input.Validate())
                {
                    ValidationError.AddError(StrLocal.InputStr, input.ValidationError.ErrorList);
                }
            }
        }

        private void ValidateChannels()
        {
            foreach (ChannelMultilogger channel in Channels)
            {
                if (!channel.Validate())
                {
                    ValidationError.AddError(StrLocal.ChannelStr, channel.ValidationError.ErrorList);
                }
            }
        }

        private void ValidateSecurity()
        {
            if (!Security.Validate())
            {
                ValidationError.AddError(StrLocal.SecurityStr, Security.ValidationError.ErrorList);
            }
        }

        private void ValidateXPort()
        {
            if (!XPort.Validate())
            {
                ValidationError.AddError(StrLocal.XPortStr, XPort.ValidationError.ErrorList);
            }
        }

        #region Input & channel functions

        public DeviceInput GetInput(byte inputNumber)
        {
           return Inputs.FirstOrDefault(i => i.Number == inputNumber);
        }

        public bool IsInputTypeMiniDin(byte inputNumber)
        {
            // A missing input is reported as false rather than throwing. The same applies to the
            // other probe checks below.
            return GetInput(inputNumber)?.IsInputTypeMiniDin ?? false;
        }

        public bool IsInputTypeThermocouple(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsInputTypeThermocouple ?? false;
        }

        public bool IsInputTypeClip(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsInputTypeClip ?? false;
        }

        public bool IsInputTypePressure(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsInputTypePressure ?? false;
        }

        public bool IsInputTypeCO2(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsInputTypeCO2 ?? false;
        }

        public bool IsProbeWithTemperature(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsProbeWithTemperature ?? false;
        }

        public bool IsProbeBinary(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsProbeBinary ?? false;
        }

        public bool IsProbeCounter(byte inputNumber)
        {
            return GetInput(inputNumber)?.IsProbeCounter ?? false;
        }

        #endregion

        /// <summary>
        /// Fills the default description, unit and decimals for a channel from its type and the
        /// probe of its input. It throws if the channel number or its input is not present. A type
        /// or probe value that no case handles leaves the channel unchanged.
        /// </summary>
        public void SetDefaultValueChannel(byte channelNumber)
        {
            ChannelMultilogger channel = Channels.FirstOrDefault(w => w.Number == channelNumber);

            if (channel == null)
            {
                throw new ArgumentException(StrLocal.ExcMessage29);
            }

            DeviceInput input = GetInput(channel.Input);

            if (input == null)
            {
                throw new ArgumentException(StrLocal.ExcMessage30);
            }

            // A channel type of 0 or 1 depends on the probe, while the other types get fixed
            // defaults regardless of the probe.
            switch (channel.Type.DataValue)
            {
                case 0:
                    switch (input.Probe.DataValue)
                    {
                        case 16:
                        case 17:
                        case 18: //T
                            channel.Description = "T";
                            setCommonParamOfTemp(channel);
                            break;
                        case 32: //Tc K-type
                            channel.Description = "Tc K";
                            setCommonParamOfTemp(channel);
                            break;
                        case 33: //Tc J-type
                            channel.Description = "Tc J";
                            setCommonParamOfTemp(channel);
                            break;
                        case 34: //Tc S-type
                            channel.Description = "Tc S";
                            setCommonParamOfTemp(channel);
                            break;
                        case 35: //Tc B-type
                            channel.Description = "Tc B";
                            setCommonParamOfTemp(channel);
                            break;
                        case 36: //Tc T-type
                            channel.Description = "Tc T";
                            setCommonParamOfTemp(channel);
                            break;
                        case 37: //Tc N-type
                            channel.Description = "Tc N";
                            setCommonParamOfTemp(channel);
                            break;
                        case 38: //U mV with 1 decimal
                            channel.Description = "U";
                            channel.PhysicalUnit = "mV";
                            channel.Decimals = 1;
                            break;
                        case 39: //U mV with 3 decimal
                            channel.Description = "U";
                            channel.PhysicalUnit = "mV";
                            channel.Decimals = 3;
                            break;
                        case 48: //U V
                            channel.Description = "U";
                            channel.PhysicalUnit = "V";
                            channel.Decimals = 2;
                            break;
                        case 49: //Ia mA
                            channel.Description = "I";
                            channel.PhysicalUnit = "mA";
                            channel.Decimals = 2;
                            break;
                        case 50: //Binary channel
                            channel.Description = "BIN";
                            channel.PhysicalUnit = "";
                            channel.Decimals = 0;
                            break;
                        case 51: //Counter channel
                            channel.Description = "CNT";
                            channel.PhysicalUnit = "";
                            channel.Decimals = 0;
                            break;
                        case 64: //Pabs
                            channel.Description = "Pabs";
                            // Pressure channels take their unit text from the current
                            // PressureUnit, so they must be refilled if the pressure unit changes
                            // later.
                            channel.PhysicalUnit = PressureUnit.Description;
                            channel.Decimals = 1;
                            break;
                        case 80: //CO2
                            channel.Description = "CO2";
                            channel.PhysicalUnit = "ppm";
                            // CO2 is shown in whole ppm.
                            channel.Decimals = 0;
                            break;
                    }
                    break;
                case 1:
                    // Type 1 is set only for probes 18 and 64. For every other probe the channel
                    // is left as it was.
                    if (input.Probe.DataValue == 18) //RH
                    {
                        channel.Description = "RH";
                        channel.PhysicalUnit = "%";
                        channel.Decimals = 1;
                    }
                    else if (input.Probe.DataValue == 64) //Pabs
                    {
                        channel.Description = "Psea";
                        channel.PhysicalUnit = PressureUnit.Description;
                        channel.Decimals = getDecimalsPressureUnit();
                    }
                    break;

                case 16: //Tdp
                    channel.Description = "Tdp";
                    // Temperature-based units follow TemperatureUnit at the time of the call, so
                    // they are not updated if TemperatureUnit changes afterwards.
                    channel.PhysicalUnit = getTemperatureUnit();
                    channel.Decimals = 1;
                    break;
              
                case 17: //AbsH
                    channel.Description = "AbsH";
                    channel.PhysicalUnit = "g/m3";
                    channel.Decimals = 1;
                    break;

                case 18: //SpcH
                    channel.Description = "SpcH";
                    channel.PhysicalUnit = "g/Kg";
                    channel.Decimals = 1;
                    break;

                case 19: //MixR
                    channel.Description = "MixR";
                    channel.PhysicalUnit = "g/Kg";
                    channel.Decimals = 1;
                    break;

                case 20: //SpcE
                    channel.Description = "SpcE";
                    channel.PhysicalUnit = "kJ/kg";
                    channel.Decimals = 1;
                    break;
                case 32: //Difference mA/ V
                    channel.Description = "DIF";
                    channel.PhysicalUnit = "";
                    channel.Decimals = 1;
                    break;

                case 33: //Difference T [°C, °F]
                    channel.Description = "DIF";
                    channel.PhysicalUnit = getTemperatureUnit();
                    channel.Decimals = 1;
                    break;

                case 48:
                case 49: 
                case 50:
                    channel.Description = "Calc";
                    channel.PhysicalUnit = "";
                    channel.Decimals = 1;
                    break;
            }
        }

        private void setCommonParamOfTemp(ChannelMultilogger channel)
        {
            channel.PhysicalUnit = getTemperatureUnit();
            channel.Decimals = 1;
        }

        /// <summary>
        /// Maps PressureUnit.DataValue (the codes of PressureUnit) to a number of decimals, for
        /// example 0 gives 1 and 6 gives 2. Any value not listed gives 0.
        /// </summary>
        private byte getDecimalsPressureUnit()
        {
            switch (PressureUnit.DataValue)
            {
                case 0: //hPa
                case 3: //mmHg
                case 4: //inchHg
                    return 1; // one decimal

                case 1: //kPa
                case 2: //mbar
                case 5: //inH2O
                case 6: //PSI
                case 7: //oz/in2
                    return 2; // two decmals

                default: return 0;
            }
        }

        /// <summary>
        /// Returns the localized unknown text for any TemperatureUnit other than Celsius or
        /// Fahrenheit.
        /// </summary>
        private string getTemperatureUnit()
        {
            switch (TemperatureUnit)
            {
                case TemperatureUnitEnum.celsius: return "°C";
                case TemperatureUnitEnum.fahrenheit: return "°F";
            }

            return StrLocal.UnkStr;
        }

        public override bool IsNeedEraseRecord(Configuration conf)
        {
            // Only another multilogger configuration can be compared, so any other Configuration
            // type throws before the cast below is attempted.
            if (!(conf is ConfigurationMultiLogger))
            {
                throw new ArgumentException("Unexpected argument type. Argument type is: " + conf.GetType());
            }

            // Erasure is required whenever the configuration is not saved in the record, or when
            // the write method or time setting differs from the other configuration. If
            // ConfSavedInRecord is true and neither of those changed, the stored records can stay.
            return !ConfSavedInRecord || (RecordWriteMethod != (conf as ConfigurationMultiLogger).RecordWriteMethod || IsTimeChanged);
        }

        /// <summary>
        /// Compares two configurations channel by channel in list order, not by channel number. Any
        /// difference in channel or input count makes them different straight away.
        /// </summary>
        public bool IsSameChannelsSettings(ConfigurationMultiLogger conf)
        {
            bool same = true;

            if (this.Channels.Count == conf.Channels.Count && this.Inputs.Count == conf.Inputs.Count)
            {
                // The loop stops at the first difference because its condition also tests same.
                for (int i = 0; i < this.Channels.Count && same; i++)
                {
                    ChannelMultilogger ch1 = this.Channels[i];
                    ChannelMultilogger ch2 = conf.Channels[i];

                    // When it is not measuring then there is nothing to compare
                    if (ch1.Measuring == ch2.Measuring)
                    {
                        if (ch1.Measuring)
                        {
                            // Channels whose input number is 6 or higher in either configuration
                            // are skipped, so their settings never make the configurations differ.
                            // Lower input numbers are compared through their inputs.
                            if (ch1.Input<6 && ch2.Input<6)
                            {
                                DeviceInput in1 = this.GetInput(ch1.Input);
                                DeviceInput in2 = conf.GetInput(ch2.Input);

                                // If the input behind either channel cannot be found, the
                                // configurations count as different.
                                if (in1 != null && in2 != null)
                                {
                                    if (in1.Probe.DataValue == in2.Probe.DataValue)
                                    {
                                        if (ch1.Type.DataValue == ch2.Type.DataValue)
                                        {
                                            // A description mismatch sets same to false. The
                                            // checks below can also clear it, but none of them
                                            // sets it back to true.
                                            same = (ch1.Description == ch2.Description);

                                            // Binary probes keep their state texts in the
                                            // configuration rather than in the channel, so only
                                            // the A texts (input 2) or B texts (input 3) are
                                            // compared.
                                            if (in1.IsProbeBinary)
                                            {
                                                if (ch1.Input == 2)
                                                {
                                                    if (this.BinaryStateFalseDescriptionA != conf.BinaryStateFalseDescriptionA ||
                                                        this.BinaryStateTrueDescriptionA != conf.BinaryStateTrueDescriptionA)
                                                        same = false;
                                                }
                                                else if (ch1.Input == 3)
                                                {
                                                    if (this.BinaryStateFalseDescriptionB != conf.BinaryStateFalseDescriptionB ||
                                                        this.BinaryStateTrueDescriptionB != conf.BinaryStateTrueDescriptionB)
                                                        same = false;
                                                }
                                            }
                                            else
                                            {
                                                // For non-binary channels, a RecordMode difference
                                                // counts as a change even when decimals and unit
                                                // match.
                                                if (this.RecordMode == conf.RecordMode)
                                                {
                                                    if (ch1.Decimals != ch2.Decimals ||
                                                        ch1.PhysicalUnit != ch2.PhysicalUnit) same = false;
                                                }
                                                else
                                                    same = false;
                                            }
                                        }
                                        else
                                            same = false;
                                    }
                                    else
                                       same = false;
                                }
                                else
                                    same = false;
                            }
                        }
                    }
                    else
                        same = false;
                }

            }
            else
                same = false;

            return same;
        }

        /// <summary>
        /// A channel with no matching input is shown as calculated. An unknown channel number gives
        /// an empty string.
        /// </summary>
        public override string GetChannelDescriptionExt(byte channelNumber)
        {
            var channel = Channels.FirstOrDefault(ch => ch.Number == channelNumber);

            // An unknown channel number returns an empty string rather than throwing.
            if (channel == null) return "";

            var inputItem = Inputs.FirstOrDefault(i => i.Number == channel.Input);
            if (inputItem == null) return $"{StrLocal.CalculatedStr} - {channel.Description}";

            return $"{inputItem.Description} - {channel.Description}";
        }

        /// <summary>
        /// Returns true only for a binary probe on input 2 or 3, with the A or B texts in the out
        /// values. In every other case both outs stay empty and it returns false.
        /// </summary>
        public override bool GetChannelBinaryDescription(byte channelNumber, out string trueDesc, out string falseDesc)
        {
            trueDesc = "";
            falseDesc = "";

            var channel = Channels.FirstOrDefault(ch => ch.Number == channelNumber);

            if (channel == null) return false;

            var inputItem = Inputs.FirstOrDefault(i => i.Number == channel.Input);
            if (inputItem == null || !IsProbeBinary(channel.Input)) return false;

            // The choice between A and B texts is tied to the input numbers 2 and 3, the same
            // mapping used in IsSameChannelsSettings.
            if (inputItem.Number == 2)
            {
                trueDesc = BinaryStateTrueDescriptionA;
                falseDesc = BinaryStateFalseDescriptionA;
            }
            else if (inputItem.Number == 3)
            {
                trueDesc = BinaryStateTrueDescriptionB;
                falseDesc = BinaryStateFalseDescriptionB;
            }
            else
                return false;

            return true;
        }
    }
}
