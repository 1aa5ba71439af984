using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Melvitia.Configuration.Types.ULogger
{
    
    /// <summary>
    /// JSON sending settings for one power mode. Interval and BufferSize default to 1, and DayLimit
    /// only applies while DayLimitEnabled is set.
    /// </summary>
    public class JSonSettingsModeGroup : OnConfigurationModelBase
    {
        public bool SendingEnabled
        {
            get { return boolMembers["SendingEnabled"]; }
            set { Setter("SendingEnabled", value); }
        }

        public byte Interval
        {
            get { return byteMembers["Interval"];  }
            set { Setter("Interval", value); }
        }

        public byte BufferSize
        {
            get { return byteMembers["BufferSize"]; }
            set { Setter("BufferSize", value); }
        }

        public bool IsBufferUsed
        {
            get { return boolMembers["IsBufferUsed"]; }
            set { Setter("IsBufferUsed", value); }
        }

        public bool DayLimitEnabled
        {
            get { return boolMembers["DayLimitEnabled"]; }
            set { Setter("DayLimitEnabled", value); }
        }

        public UInt32 DayLimit
        {
            get { return uintMembers["DayLimit"];  }
            set { Setter("DayLimit", value); }
        }

        public bool SendingOnAlarm
        {
            get { return boolMembers["SendingOnAlarm"]; }
            set { Setter("SendingOnAlarm", value); }
        }

        private void InitializeMembers()
        {
            boolMembers.Add("SendingEnabled", false);
            boolMembers.Add("DayLimitEnabled", false);
            uintMembers.Add("DayLimit", 0);
            boolMembers.Add("SendingOnAlarm", false);
            byteMembers.Add("Interval",(byte)1);
            boolMembers.Add("IsBufferUsed", false);
            byteMembers.Add("BufferSize", (byte)1);
        }

        public JSonSettingsModeGroup(Configuration aParentConf):base(aParentConf)
        {
            InitializeMembers();
        }
    }

    /// <summary>
    /// Network JSON sending settings; only URL is checked here.
    /// </summary>
    public class Json : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        private const string CONST_JSON_URL_DEFAUTL = "http://example.com";
        /// <summary>
        /// Largest URL length accepted by ValidateURL.
        /// </summary>
        private const byte LEN_MODEM_JSON_URL = 84;
        public bool Enabled
        {
            get { return boolMembers["Enabled"]; }
            set { Setter("Enabled", value); }
        }

        public string URL
        {
            get { return stringMembers["URL"]; }
            set { Setter("URL", value); }
        }

        public string Key
        {
            get { return stringMembers["Key"]; }
            set { Setter("Key", value); }
        }

        public TimeSpan DayTime
        {
            get { return timeSpanMembers["DayTime"]; }
            set { Setter("DayTime", value); }
        }

        public bool RemoveNotSentMessage
        {
            get { return boolMembers["RemoveNotSentMessage"]; }
            set { Setter("RemoveNotSentMessage", value); }
        }

        public byte JSONVersion
        {
            get { return byteMembers["JSONVersion"]; }
            set { Setter("JSONVersion", value); }
        }

        public JSonSettingsModeGroup SettingsOfPowerMode { get; set; }
        public JSonSettingsModeGroup SettingsOfBatteryMode { get; set; }

        public bool SendingToMeltaZa
        {
            get { return boolMembers["SendingToMeltaZa"]; }
            set { Setter("SendingToMeltaZa", value); }
        }

        public bool GettingGeoLocation
        {
            get { return boolMembers["GettingGeoLocation"]; }
            set { Setter("GettingGeoLocation", value); }
        }

        private void InitializeMembers()
        {
            boolMembers.Add("Enabled", false);
            stringMembers.Add("URL", CONST_JSON_URL_DEFAUTL);
            stringMembers.Add("Key", "");
            timeSpanMembers.Add("DayTime", default(TimeSpan));
            SettingsOfPowerMode = new JSonSettingsModeGroup(parentConfiguration);
            SettingsOfBatteryMode = new JSonSettingsModeGroup(parentConfiguration);
            boolMembers.Add("RemoveNotSentMessage", false);
            // JSONVersion starts at 0xFF from DEFAULT_VALUE_JSON_VERSION.
            byteMembers.Add("JSONVersion", DEFAULT_VALUE_JSON_VERSION);
            boolMembers.Add("SendingToMeltaZa", false);
            boolMembers.Add("GettingGeoLocation", false);
        }

        private readonly string[] validatedProperties = new string[] { "URL" };

        /// <summary>
        /// A static field that is not read-only, so changing it alters the version given to every
        /// Json created afterwards.
        /// </summary>
        public static byte DEFAULT_VALUE_JSON_VERSION = 0xFF;
            
        public Json(Configuration aParentConf):base(aParentConf)
        {
            InitializeMembers();
        }

        public string Error
        {
            get { return null; }
        }

        public string this[string propertyName]
        {
            get
            {
                return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        public ValidationError ValidationError { get; set; }

        public virtual string GetValidationError(string aProperty, ValidationType aType)
        {
            string localError = null;

            if (aProperty == "URL")
            {
                localError = ValidateURL();
            }
            return localError;
        }

        public virtual bool Validate()
        {
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }

        private string ValidateURL()
        {
            // Allows letters, digits, whitespace and the listed punctuation; an empty URL matches.
            string pattern = "^([a-zA-Z0-9\\s-_:;%!=+\\.\\?/])*$";
            // Checked in order: length first, then spaces, then allowed characters, so a long URL
            // reports only the length error.
            if (URL.Length > LEN_MODEM_JSON_URL)
            {
                return string.Format(StrLocal.ExcMessage3, LEN_MODEM_JSON_URL);
            }
            // Spaces are checked separately because the pattern's \s would let them through, and
            // this gives a clearer message.
            if (URL.Contains(" "))
            {
                return StrLocal.URLSpaceError;
            }
            if (!System.Text.RegularExpressions.Regex.IsMatch(URL, pattern))
            {
                return StrLocal.ExcMessage4;
            }
            return null;
        }
    }
}
