using Melvitia.Configuration.Types.Resources;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Modem settings of the logger. Scalar values live in the base class's typed member
    /// dictionaries under their property names, so each key used by an accessor must be added in
    /// InitializeMembers before that accessor runs, or the lookup throws KeyNotFoundException.
    /// </summary>
    public class UModem : OnConfigurationModelBase, System.ComponentModel.IDataErrorInfo, IConfigurationValidation
    {
        #region C O N S T A N T S ..........................................................................................

        /// <summary>
        /// Validation of range for max. sended sms per day
        /// </summary>
        const int CONST_VALIDATION_MAX_SMS_PER_DAY_RANGE_MAX_VALUE = 1000;

        #endregion

        #region S M S  ....................................................................................................
 
        /// <summary>
        /// Gets or sets SMSAliasMode
        /// </summary>
        public SMSAliasModeEnum SMSAliasMode
        {
            // The enum is stored as a byte, so SMSAliasModeEnum values must fit in 0 to 255 or the
            // cast in the setter truncates them.
            get { return (SMSAliasModeEnum)byteMembers["SMSAliasMode"]; }
            set { Setter("SMSAliasMode", (byte)value); }
        }
                
        /// <summary>
        /// contains information about all SMS recipients in the application
        /// </summary>
        public ObservableCollection<MsgRecipient> SMSRecipients { get; set; }

        /// <summary>
        /// Gets or sets flag if alarm sms is sending repeating
        /// </summary>
        public bool AlarmSMSRepeating
        {
            get { return boolMembers["AlarmSMSRepeating"]; }
            set { Setter("AlarmSMSRepeating", value); }
        }

        /// <summary>
        /// Gets or sets the interval of alarm sms sending.
        /// </summary>
        public byte AlarmSMSRepeatingInterval
        {
            // Stored as a byte, so the interval is limited to 0 to 255; the default is 8.
            get { return byteMembers["AlarmSMSRepeatingInterval"]; }
            set { Setter("AlarmSMSRepeatingInterval", value); }
        }

        /// <summary>
        /// Gets or set SystemAlarmSMSs.
        /// </summary>
        public MsgSending SystemAlarmSMSRecipients { get; set; }

        /// <summary>
        /// Gets or set MemoryLimitAlarmSMSs.
        /// </summary>
        public MsgSending MemoryLimitAlarmSMSRecipients { get; set; }

        /// <summary>
        /// Gets or sets KeepAliveSMS.
        /// </summary>
        public KeepAliveSMS KeepAliveSMS { get; set; }

        /// <summary>
        /// Gets or sets whether limit to maximum number of sms in a day is enabled.
        /// </summary>
        public bool SMSSendingLimitEnabled
        {
            get { return boolMembers["SMSSendingLimitEnabled"]; }
            set { Setter("SMSSendingLimitEnabled", value); }
        }

        /// <summary>
        /// Gets or sets whether limit to maximum number of sms in a day by battery voltage is enabled.
        /// </summary>
        public bool SMSSendingBattLimitEnabled
        {
            get { return boolMembers["SMSSendingBattLimitEnabled"]; }
            set { Setter("SMSSendingBattLimitEnabled", value); }
        }
        
        /// <summary>
        /// Gets or sets maximum number of sms in a day.
        /// </summary>
        public int SMSSendingMaxPerDay
        {
            // Accepted range is 0 to 1000 inclusive, checked by ValidateMaxPerDay, not by the
            // setter.
            get { return intMembers["SMSSendingMaxPerDay"]; }
            set { Setter("SMSSendingMaxPerDay", value); }
        }

        /// <summary>
        /// Gets or sets maximum number of sms in a day when battery voltage is under threshold.
        /// </summary>
        public int SMSSendingMaxPerDayWithBattery
        {
            get { return intMembers["SMSSendingMaxPerDayWithBattery"]; }
            set { Setter("SMSSendingMaxPerDayWithBattery", value); }
        }

        #endregion S M S

        #region M O D E M  ............................................................................................

        /// <summary>
        /// Gets or sets Use SIM.
        /// </summary>
        public bool UseSIM
        {
            get { return boolMembers["UseSIM"]; }
            set { Setter("UseSIM", value); }
        }

        /// <summary>
        /// Gets or sets Support SMS.
        /// </summary>
        public bool SupportSMS
        {
            get { return boolMembers["SupportSMS"]; }
            set { Setter("SupportSMS", value); }
        }

        /// <summary>
        /// Gets or sets  SIM Pin.
        /// </summary>
        public string SIMPin
        {
            // Valid only when made of digits and at most four long, for example "0000" or "1234".
            get { return stringMembers["SIMPin"]; }
            set { Setter("SIMPin", value); }
        }

        /// <summary>
        /// Gets or sets APN.
        /// </summary>
        public string APN
        {
            get { return stringMembers["APN"]; }
            set { Setter("APN", value); }
        }

        /// <summary>
        /// Gets or sets Login.
        /// </summary>
        public string Login
        {
            get { return stringMembers["Login"]; }
            set { Setter("Login", value); }
        }

        /// <summary>
        /// Gets or sets Password.
        /// </summary>
        public string Password
        {
            get { return stringMembers["Password"]; }
            set { Setter("Password", value); }
        }

        /// <summary>
        /// Members of JSON object in GSM configuration item of uLogger.
        /// </summary>
        public Json Gprs { get; set; }

        #endregion M O D E M

        #region E R R O R S .........................................................................................

        /// <summary>
        /// Always null, so WPF reports no object-level error and only per-property errors from the
        /// indexer are shown.
        /// </summary>
        public string Error { get { return null; } }

        /// <summary>
        /// Called by WPF binding with the bound property name; names not handled in
        /// GetValidationError yield null, meaning valid.
        /// </summary>
        public string this[string propertyName] { get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); } }

        /// <summary>
        /// Gets validated properties.
        /// </summary>
        private readonly string[] validatedProperties = new string[] {
            "SMSSendingMaxPerDay",
            "SMSSendingMaxPerDayWithBattery",
            "SMSRecipients",
            "SIMPin"
        };

        /// <summary>
        /// Gets or sets ValidationError object.
        /// </summary>
        public ValidationError ValidationError { get; set; }

        /// <summary>
        /// Get validation error information for one parameter.
        /// </summary>
        /// <param name="aProperty">Validated parameter name.</param>
        /// <param name="aType">Define ui validation or communication validation.</param>
        /// <returns>Validation error information if exists.</returns>
        public virtual string GetValidationError(string aProperty, ValidationType aType)
        {
            string validationError = null;

            switch (aProperty)
            {
                case "SMSSendingMaxPerDay":
                    validationError = ValidateMaxPerDay(SMSSendingMaxPerDay);
                    break;
                case "SMSSendingMaxPerDayWithBattery":
                    validationError = ValidateMaxPerDay(SMSSendingMaxPerDayWithBattery);
                    break;
                case "SIMPin":
                    // Regex.IsMatch throws ArgumentNullException when SIMPin is null. An empty PIN
                    // fails this check because "\d+" needs at least one digit.
                    if (!Regex.IsMatch(SIMPin, "^\\d+$"))
                        validationError = StrLocal.PINNumber0To9999;
                    // Checked after the digit test, so a PIN that fails both, such as "12a45",
                    // reports the length message.
                    if (SIMPin.Length > 4)
                        validationError = StrLocal.ExcMessage20;
                    break;
            }
            return validationError;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>True if is instance is valid otherwise false.</returns>
        public virtual bool Validate()
        {
            // Cleared first so errors from an earlier run do not stay in the list. This throws if
            // ValidationError was never assigned, because the constructor does not create it.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        /// <summary>
        /// Validates a maximum number of sms per day.
        /// </summary>
        /// <param name="aValue">Validated maximum number of sms per day.</param>
        /// <returns>Validation error message if the value is out of range; otherwise null.</returns>
        private string ValidateMaxPerDay(int aValue)
        {
            // Zero is accepted. For example, 1000 passes and 1001 fails.
            if (aValue < 0 || aValue > CONST_VALIDATION_MAX_SMS_PER_DAY_RANGE_MAX_VALUE)
            {
                Debug.WriteLine(GetType().ToString() + "." + System.Reflection.MethodInfo.GetCurrentMethod() + " -> " + StrLocal.ExcMessage35);
                // The message format takes the upper bound as argument {0}.
                return string.Format(StrLocal.ExcMessage35, CONST_VALIDATION_MAX_SMS_PER_DAY_RANGE_MAX_VALUE);
            }
            return null;
        }

        #endregion

        #region I N I T I A L I Z E  ..................................................................................

        /// <summary>
        /// Every key read by the property accessors must be added here, and only once, because
        /// Dictionary.Add throws on a duplicate key. The defaults are a limit of 500 SMS per day
        /// and 50 on battery, both within the validated range.
        /// </summary>
        private void InitializeMembers()
        {
            byteMembers.Add("SMSAliasMode", (byte)SMSAliasModeEnum.MSISDN);
            SMSRecipients = new ObservableCollection<MsgRecipient>();
            boolMembers.Add("AlarmSMSRepeating", true);
            // These children share the parent configuration passed to the base constructor, so
            // parentConfiguration must already be set when this method runs.
            SystemAlarmSMSRecipients = new MsgSending(parentConfiguration);
            MemoryLimitAlarmSMSRecipients = new MsgSending(parentConfiguration);
            KeepAliveSMS = new KeepAliveSMS(parentConfiguration);
            byteMembers.Add("AlarmSMSRepeatingInterval", (byte)8);
            boolMembers.Add("SMSSendingLimitEnabled", false);
            boolMembers.Add("SMSSendingBattLimitEnabled", false);
            intMembers.Add("SMSSendingMaxPerDay", 500);
            intMembers.Add("SMSSendingMaxPerDayWithBattery", 50);
            boolMembers.Add("UseSIM", false);
            boolMembers.Add("SupportSMS", true);
            stringMembers.Add("SIMPin", "0000");
            stringMembers.Add("APN", "internet");
            stringMembers.Add("Login", "");
            stringMembers.Add("Password", "");
            Gprs = new Json(parentConfiguration);
        }

        #endregion

        #region C O N S T R U C T O R  ..................................................................................

        /// <summary>
        /// Creates a new instance of the UModem class.
        /// </summary>
        public UModem(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            // Must run after the base constructor, which sets parentConfiguration; every accessor
            // depends on the keys added here.
            InitializeMembers();
        }

        #endregion
    }
}
