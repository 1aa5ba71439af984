using Melvitia.Configuration.Types.Resources;
using System;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types.Multilogger
{
    [Serializable]
    [XmlRoot("Email")]
    public class EmailMultilogger : Email
    {
        #region Constants

        private const string SMTP_AUTH = "SMTPAuth";
        public const string REDUCED_EMAILS = "ReducedEmails";
        private const string ADDRESS = "Address";
        private const string USER_NAME = "UserName";
        private const string PASSWORD = "Password";
        private const string FROM = "From";
        private const string CUSTOMIZED_ALARM_NOTICE = "CustomizedAlarmNotice";
        private const string CUSTOMIZED_CLEAR_NOTICE = "CustomizedClearNotice";
        private const string CUSTOMIZED_SYSTEM_NOTICE = "CustomizedSystemNotice";
        private const string CUSTOMIZED_MEMORY_NOTICE = "CustomizedMemoryNotice";

        private const string PROP_NAME_ALARM_REPETITION_ENABLED = "ChannelAlarmRepetitionEnabled";
        private const string PROP_NAME_ALARM_REPETITION_INTERVAL = "ChannelAlarmRepetitionInterval";
        private const string PROP_NAME_KEEP_ALIVE_ENABLED = "KeepAliveEnabled";
        public const string PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL = "KeepAliveRepetitionInterval";

        #endregion

        #region Properties

        public bool SMTPAuth
        {
            get { return boolMembers[EmailMultilogger.SMTP_AUTH]; }
            set { Setter(EmailMultilogger.SMTP_AUTH, value); }
        }

        public bool ReducedEmails
        {
            get { return boolMembers[EmailMultilogger.REDUCED_EMAILS]; }
            set { Setter(EmailMultilogger.REDUCED_EMAILS, value); }
        }

        public string Address
        {
            get { return stringMembers[EmailMultilogger.ADDRESS]; }
            set { Setter(EmailMultilogger.ADDRESS, value); }
        }

        public string UserName
        {
            get { return stringMembers[EmailMultilogger.USER_NAME]; }
            set { Setter(EmailMultilogger.USER_NAME, value); }
        }

        public string Password
        {
            get { return stringMembers[EmailMultilogger.PASSWORD]; }
            set { Setter(EmailMultilogger.PASSWORD, value); }
        }

        public string From
        {
            get { return stringMembers[EmailMultilogger.FROM]; }
            set { Setter(EmailMultilogger.FROM, value); }
        }

        public string CustomizedAlarmNotice
        {
            get { return stringMembers[EmailMultilogger.CUSTOMIZED_ALARM_NOTICE]; }
            set { Setter(EmailMultilogger.CUSTOMIZED_ALARM_NOTICE, value); }
        }

        public string CustomizedClearNotice
        {
            get { return stringMembers[EmailMultilogger.CUSTOMIZED_CLEAR_NOTICE]; }
            set { Setter(EmailMultilogger.CUSTOMIZED_CLEAR_NOTICE, value); }
        }

        public string CustomizedSystemNotice
        {
            get { return stringMembers[EmailMultilogger.CUSTOMIZED_SYSTEM_NOTICE]; }
            set { Setter(EmailMultilogger.CUSTOMIZED_SYSTEM_NOTICE, value); }
        }

        public string CustomizedMemoryNotice
        {
            get { return stringMembers[EmailMultilogger.CUSTOMIZED_MEMORY_NOTICE]; }
            set { Setter(EmailMultilogger.CUSTOMIZED_MEMORY_NOTICE, value); }
        }

        public MsgSending MemoryOccupancyAlarmRecipients { get; set; }

        public MsgSending SystemErrorAlarmRecipients { get; set; }

        public MsgSending KeepAliveRecipients { get; set; }

        /// <summary>
        /// This flag is a plain field, not an entry in boolMembers. It is kept in step with
        /// ChannelAlarmRepetitionInterval by the setter below.
        /// </summary>
        private bool channelAlarmRepetitionEnabled;
        public bool ChannelAlarmRepetitionEnabled
        {
            get
            {
                return this.channelAlarmRepetitionEnabled;
            }
            set
            {
                Action setValue = () =>
                {
                    this.channelAlarmRepetitionEnabled = value;
                    // Enabling sets a 600 interval and disabling resets it to 0. So 0 always goes
                    // with the disabled state, and the interval is set before the change notice is
                    // raised.
                    this.ChannelAlarmRepetitionInterval = value ? 600 : 0;
                    OnPropertyChanged(PROP_NAME_ALARM_REPETITION_ENABLED);
                    this.parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                };

                // The value is applied only through FuncIsEditMode. The second delegate raises
                // only the change notice, without storing the value, so a bound control can
                // re-read the unchanged value.
                this.parentConfiguration.FuncIsEditMode(setValue, () =>
                {
                    OnPropertyChanged(PROP_NAME_ALARM_REPETITION_ENABLED);
                });
            }
        }

        public int ChannelAlarmRepetitionInterval
        {
            get { return this.intMembers[PROP_NAME_ALARM_REPETITION_INTERVAL]; }
            set
            {
                Setter(PROP_NAME_ALARM_REPETITION_INTERVAL, value);
            }
        }

        /// <summary>
        /// This flag is a plain field, not an entry in boolMembers. Its state is kept in step with
        /// KeepAliveRepetitionInterval by the setter.
        /// </summary>
        private bool keepAliveEnabled;
        public bool KeepAliveEnabled
        {
            get
            {
                return this.keepAliveEnabled;
            }
            set
            {
                Action setValue = () =>
                {
                    this.keepAliveEnabled = value;
                    // Enabling sets a 3600 interval and disabling resets it to 0. This keeps the
                    // interval consistent with the flag in the same way as the channel alarm
                    // repetition.
                    this.KeepAliveRepetitionInterval = value ? 3600 : 0;
                    OnPropertyChanged(PROP_NAME_KEEP_ALIVE_ENABLED);
                    this.parentConfiguration.TimeOfLastPropertyChanged = DateTime.Now;
                };

                // The value is stored only through FuncIsEditMode. In the other branch only the
                // notice is raised, so the view can re-read the old value.
                this.parentConfiguration.FuncIsEditMode(setValue, () =>
                {
                    OnPropertyChanged(PROP_NAME_KEEP_ALIVE_ENABLED);
                });
            }
        }

        public int KeepAliveRepetitionInterval
        {
            get { return this.intMembers[PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL]; }
            set
            {
                Setter(PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL, value);
            }
        }

        #region Validation

        //Validated properties
        private readonly string[] validatedProperties = new string[]
        {
            EmailMultilogger.ADDRESS,
            EmailMultilogger.USER_NAME,
            EmailMultilogger.FROM,
            EmailMultilogger.CUSTOMIZED_ALARM_NOTICE,
            EmailMultilogger.CUSTOMIZED_CLEAR_NOTICE,
            EmailMultilogger.CUSTOMIZED_MEMORY_NOTICE,
            EmailMultilogger.CUSTOMIZED_SYSTEM_NOTICE,
        };

        #endregion
        #endregion

        #region Methods

        #region Constructor

        /// <summary>
        /// Used for initializing class members and adding them to a proper list
        /// </summary>
        private void Initialize()
        {
            // Every key read by a property getter must be added here. The getters index the member
            // dictionaries directly, and a missing key would throw when the property is read.
            // Adding the same key twice would also throw.
            boolMembers.Add(EmailMultilogger.SMTP_AUTH, false);
            boolMembers.Add(EmailMultilogger.REDUCED_EMAILS, false);
            stringMembers.Add(EmailMultilogger.ADDRESS, "smtp.example.com");
            stringMembers.Add(EmailMultilogger.USER_NAME, "");
            stringMembers.Add(EmailMultilogger.PASSWORD, "");
            stringMembers.Add(EmailMultilogger.FROM, "");
            stringMembers.Add(EmailMultilogger.CUSTOMIZED_ALARM_NOTICE, "");
            stringMembers.Add(EmailMultilogger.CUSTOMIZED_CLEAR_NOTICE, "");
            stringMembers.Add(EmailMultilogger.CUSTOMIZED_MEMORY_NOTICE, "");
            stringMembers.Add(EmailMultilogger.CUSTOMIZED_SYSTEM_NOTICE, "");
            // Both intervals start at 0, which matches the disabled default of the two flags
            // backed by fields.
            intMembers.Add(PROP_NAME_ALARM_REPETITION_INTERVAL, 0);
            intMembers.Add(PROP_NAME_KEEP_ALIVE_REPETITION_INTERVAL, 0);

            Port = 25;
            Enabled = false;
            // The recipient lists are created after the base constructor has run, so they share
            // the parent configuration.
            MemoryOccupancyAlarmRecipients = new MsgSending(parentConfiguration);
            SystemErrorAlarmRecipients = new MsgSending(parentConfiguration);
            KeepAliveRecipients = new MsgSending(this.parentConfiguration);
        }

        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="parentConfiguration">Parent configuration instance</param>
        public EmailMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.Initialize();
        }

        #endregion

        #region Validation
        /// <summary>
        /// Validate information
        /// </summary>
        public override bool Validate()
        {
            // The base checks run first. The && short-circuits, so the properties of this class
            // are checked only when the base validation passes.
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        /// <summary>
        /// Validate property, described by property name
        /// </summary>
        /// <param name="aPropertyName">Property name to be validated</param>
        /// <returns>Null when there are no errors, error string otherwise</returns>
        public override string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string valError = null;

            switch (aPropertyName)
            {
                case EmailMultilogger.ADDRESS:
                    valError = ConfigurationValidation.ValidateString(Address, 32, Melvitia.Types.DevType.Multilogger);
                    break;
                case EmailMultilogger.USER_NAME:
                    valError = ConfigurationValidation.ValidateString(UserName, 32, Melvitia.Types.DevType.Multilogger);
                    break;
                case EmailMultilogger.FROM:
                    // The From address is checked as e-mail syntax with the same 32-character
                    // limit as the other strings here.
                    valError = ConfigurationValidation.ValidateEmailSyntax(From, 32, true);
                    break;
                case EmailMultilogger.CUSTOMIZED_ALARM_NOTICE:
                    valError = ConfigurationValidation.ValidateString(CustomizedAlarmNotice, 32, Melvitia.Types.DevType.Multilogger);
                    break;
                case EmailMultilogger.CUSTOMIZED_CLEAR_NOTICE:
                    valError = ConfigurationValidation.ValidateString(CustomizedClearNotice, 32, Melvitia.Types.DevType.Multilogger);
                    break;
                case EmailMultilogger.CUSTOMIZED_SYSTEM_NOTICE:
                    valError = ConfigurationValidation.ValidateString(CustomizedSystemNotice, 32, Melvitia.Types.DevType.Multilogger);
                    break;
                case EmailMultilogger.CUSTOMIZED_MEMORY_NOTICE:
                    valError = ConfigurationValidation.ValidateString(CustomizedMemoryNotice, 32, Melvitia.Types.DevType.Multilogger);
                    break;
            }

            // The base validation is consulted only when the checks of this class found nothing.
            // At most one message is returned per property.
            if (valError == null)
            {
                valError = base.GetValidationError(aPropertyName, aValidationType);
            }

            return valError;
        }
        #endregion
        #endregion
    }

    [Serializable]
    [XmlRoot("Soap")]
    public class SoapMultilogger : Soap
    {
        #region Constants
        private const string ASYNCHRONOUS_CONNECTION = "AsynchronousConnection";
        private const string ADDRESS = "Address";
        #endregion

        #region Properties
        #region AsynchronousConnection
        [XmlElement(SoapMultilogger.ASYNCHRONOUS_CONNECTION)]
        public bool AsynchronousConnection
        {
            get { return boolMembers[SoapMultilogger.ASYNCHRONOUS_CONNECTION]; }
            set { Setter(SoapMultilogger.ASYNCHRONOUS_CONNECTION, value); }
        }
        #endregion

        #region Address
        [XmlElement(SoapMultilogger.ADDRESS)]
        public string Address
        {
            get { return stringMembers[SoapMultilogger.ADDRESS]; }
            set { Setter(SoapMultilogger.ADDRESS, value); }
        }
        #endregion
        #endregion

        #region Methods

        #region Constructors

        /// <summary>
        /// Used for initializing class members and adding them to a proper list
        /// </summary>
        private void Initialize()
        {
            // Keys must be added before any getter is read. Port and SendingInterval are set after
            // the keys are added, through properties of the base class.
            stringMembers.Add(SoapMultilogger.ADDRESS, "example.com");

            boolMembers.Add(SoapMultilogger.ASYNCHRONOUS_CONNECTION, false);

            Port = 80;
            SendingInterval = 60;
        }

        #endregion

        #region Validation
        //Validated properties
        private readonly string[] validatedProperties = new string[]
        {
            SoapMultilogger.ADDRESS
        };
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="parentConfiguration">Parent configuration instance</param>
        public SoapMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.Initialize();
        }

        /// <summary>
        /// Validate information
        /// </summary>
        public override bool Validate()
        {
            // The base checks run first. Through the short-circuit, this class's list is checked
            // only when they pass.
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        /// <summary>
        /// Validate property, described by property name
        /// </summary>
        /// <param name="aProperty">Property name to be validated</param>
        /// <returns>Null when there are no errors, error string otherwise</returns>
        public override string GetValidationError(string aProperty, ValidationType aType)
        {
            string valError = null;

            // valError is still null at this point, so every property is handed on to the base
            // validation. Address is listed in validatedProperties but gets no check of its own
            // here.
            if (valError == null)
            {
                valError = base.GetValidationError(aProperty, aType);
            }

            return valError;
        }
        #endregion
        #endregion
    }

    [Serializable]
    [XmlRoot("DataLink")]
    public class DataLinkMultilogger : OnConfigurationModelBase, System.ComponentModel.IDataErrorInfo, IConfigurationValidation
    {
        #region Constants
        private const string ENABLED = "Enabled";
        private const string ASYNCHRONOUS_CONNECTION = "AsynchronousConnection";
        private const string ADDRESS = "Address";
        private const string PORT = "Port";
        private const string INTERVAL = "Interval";
        private const string RECORD_DOWNLOAD_INTERVAL = "RecordDownloadInterval";
        private const string ERASE_MEMORY = "EraseMemory";
        private const string DATABASE_KEY = "DatabaseKey";
        #endregion

        #region Properties

        #region Enabled
        [XmlElement(DataLinkMultilogger.ENABLED)]
        public bool Enabled
        {
            get { return boolMembers[DataLinkMultilogger.ENABLED]; }
            set { Setter(DataLinkMultilogger.ENABLED, value); }
        }

        #endregion

        #region AsynchronousConnection
        [XmlElement(DataLinkMultilogger.ASYNCHRONOUS_CONNECTION)]
        public bool AsynchronousConnection
        {
            get { return boolMembers[DataLinkMultilogger.ASYNCHRONOUS_CONNECTION]; }
            set { Setter(DataLinkMultilogger.ASYNCHRONOUS_CONNECTION, value); }
        }
        #endregion

        #region Address

        [XmlElement(DataLinkMultilogger.ADDRESS)]
        public string Address
        {
            get { return stringMembers[DataLinkMultilogger.ADDRESS]; }
            set { Setter(DataLinkMultilogger.ADDRESS, value); }
        }
        #endregion

        #region Port

        [XmlElement(DataLinkMultilogger.PORT)]
        public int Port
        {
            get { return intMembers[DataLinkMultilogger.PORT]; }
            set { Setter(DataLinkMultilogger.PORT, value); }
        }
        #endregion

        #region Inteval

        [XmlElement(DataLinkMultilogger.INTERVAL)]
        public int Interval
        {
            get { return intMembers[DataLinkMultilogger.INTERVAL]; }
            set
            {
                Setter(DataLinkMultilogger.INTERVAL, value);
                // The Interval and RecordDownloadInterval rules depend on each other. Changing one
                // has to raise a change notice for the other, so its IDataErrorInfo error is
                // looked up again and a stale error marker is cleared.
                OnPropertyChanged(DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL);
            }
        }
        #endregion

        #region RecordDownloadInterval

        [XmlElement(DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL)]
        public int RecordDownloadInterval
        {
            get { return intMembers[DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL]; }
            set
            {
                Setter(DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL, value);
                // This is the reverse of the notice in Interval. Without it, fixing the record
                // download interval would leave the error shown on Interval.
                OnPropertyChanged(DataLinkMultilogger.INTERVAL);
            }
        }

        public bool RecordDownloadEnabled
        {
            // The value 0 is the "off" state, and ValidateInterval and
            // ValidateRecordDownloadInterval skip their check for it.
            get { return RecordDownloadInterval > 0; }
        }

        #endregion

        #region EraseMemory

        [XmlElement(DataLinkMultilogger.ERASE_MEMORY)]
        public bool EraseMemory
        {
            get { return boolMembers[DataLinkMultilogger.ERASE_MEMORY]; }
            set { Setter(DataLinkMultilogger.ERASE_MEMORY, value); }
        }
        #endregion

        #region DatabaseKey

        [XmlElement(DataLinkMultilogger.DATABASE_KEY)]
        public string DatabaseKey
        {
            get { return stringMembers[DataLinkMultilogger.DATABASE_KEY]; }
            set { Setter(DataLinkMultilogger.DATABASE_KEY, value); }
        }

        #endregion

        #endregion

        #region Methods
        #region Initialize
        /// <summary>
        /// Set the initial values for member lists
        /// </summary>
        private void Initialize()
        {
            boolMembers.Add(DataLinkMultilogger.ENABLED, false);
            boolMembers.Add(DataLinkMultilogger.ASYNCHRONOUS_CONNECTION, false);
            stringMembers.Add(DataLinkMultilogger.ADDRESS, "");
            // Defaults: DataLink port 10002 and an upload interval of 300 s. Record download
            // starts off, with the value 0.
            intMembers.Add(DataLinkMultilogger.PORT, 10002);
            intMembers.Add(DataLinkMultilogger.INTERVAL, 300);
            intMembers.Add(DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL, 0);
            boolMembers.Add(DataLinkMultilogger.ERASE_MEMORY, false);
            stringMembers.Add(DataLinkMultilogger.DATABASE_KEY, "");

            // ValidationError is created here because this class derives from
            // OnConfigurationModelBase and not from a validating base. Validate clears it and
            // fills it, so it must exist first.
            ValidationError = new ValidationError();
        }
        #endregion

        #region Constructors

        #region DataLinkMultilogger
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="parentConfiguration">Parent configuration instance</param>
        public DataLinkMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.Initialize();
        }
        #endregion

        #region Validation
        #region IDataErrorInfo
        //Validated properties
        private readonly string[] validatedProperties = new string[]
        {
            DataLinkMultilogger.ADDRESS,
            DataLinkMultilogger.PORT,
            DataLinkMultilogger.INTERVAL,
            DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL,
            DataLinkMultilogger.DATABASE_KEY
        };

        /// <summary>
        /// Currently not in use, part of new WPF Validation mechanism.
        /// Must be present because of IDataErrorInfo implementation.
        /// </summary>
        [XmlIgnore]
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// IDataErrorInfo implementation
        /// </summary>
        /// <param name="propertyName">Property name to be validated</param>
        /// <returns>Null when there are no errors, error string otherwise</returns>
        [XmlIgnore]
        public string this[string propertyName]
        {
            // WPF binding asks for the error per property through this indexer, using the
            // user-interface validation type.
            get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
        }
        #endregion

        [XmlIgnore]
        public ValidationError ValidationError { get; set; }

        #region Overrides

        #region GetValidationError
        /// <summary>
        /// Check if given property is valid
        /// </summary>
        /// <param name="aProperty">Property name to be validated</param>
        /// <param name="aType">Type of validation</param>
        /// <returns>Error string if invalid; null otherwise</returns>
        public string GetValidationError(string aProperty, ValidationType aType)
        {
            string valError = null;

            switch (aProperty)
            {
                case DataLinkMultilogger.ADDRESS:
                    // The Address check allows up to 59 characters.
                    valError = ConfigurationValidation.ValidateString(Address, 59, Melvitia.Types.DevType.Multilogger);
                    break;
                case DataLinkMultilogger.INTERVAL:
                    valError = ValidateInterval();
                    break;
                case DataLinkMultilogger.RECORD_DOWNLOAD_INTERVAL:
                    valError = ValidateRecordDownloadInterval();
                    break;
                case DataLinkMultilogger.DATABASE_KEY:
                    // The DatabaseKey check allows up to 45 characters.
                    valError = ConfigurationValidation.ValidateString(DatabaseKey, 45, Melvitia.Types.DevType.Multilogger);
                    break;
            }

            return valError;
        }

        private string ValidateInterval()
        {
            string valError = null;

            // Interval is in seconds and RecordDownloadInterval in minutes, so the latter is
            // scaled by 60 before they are compared. With RecordDownloadInterval = 5 the limit is
            // 300, and the default Interval of 300 passes. A value of 0 means record download is
            // off, and then no limit applies.
            if (RecordDownloadInterval != 0 && Interval > (RecordDownloadInterval * 60))
            {
                valError = StrLocal.ExcMessage16;
            }

            return valError;
        }

        private string ValidateRecordDownloadInterval()
        {
            string valError = null;

            // This is the same rule as in ValidateInterval, reported from the other property's
            // side with its own message. Both fail together, so the error shows on whichever field
            // the user edits.
            if (RecordDownloadInterval != 0 && Interval > (RecordDownloadInterval * 60))
            {
                valError = StrLocal.ExcMessage17;
            }

            return valError;
        }

        #endregion
        #region Validate
        /// <summary>
        /// Validate configurable properties
        /// </summary>
        /// <returns>True when all properties are valid; false otherwise</returns>
        public bool Validate()
        {
            // Errors left over from an earlier run are cleared first, so the list holds only the
            // results of this run.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #endregion
    }

    [Serializable]
    public class XPortMultilogger : XPort
    {
        #region Constants

        private const string DNS_IP_ADDRESS = "DNS";
        private const string SNMP_READ_COMMUNITY = "SNMPReadCommunity";
        private const string SNMP_WRITE_COMMUNITY = "SNMPWriteCommunity";
        private const string TUNNEL_ENABLED = "TunnelEnabled";
        private const string TUNNEL_PORT = "TunnelPort";
        private const string WEB_ENABLED = "WebEnabled";
        private const string WEB_CONFIG = "WebConfig";
        private const string WEB_PORT = "WebPort";
        private const string MODBUS_ENABLED = "ModbusEnabled";
        private const string MODBUS_PORT = "ModbusPort";
        public const string MTU_SIZE = "MTUSize";

        #endregion

        #region Properties

        public EmailMultilogger Email { get; set; }

        public SoapMultilogger Soap { get; set; }

        public DataLinkMultilogger DataLink { get; set; }

        /// <summary>
        /// DNS is excluded from XML serialization, yet it is still validated and gets a default in
        /// Initialize.
        /// </summary>
        [XmlIgnore]
        public string DNS
        {
            get { return stringMembers[DNS_IP_ADDRESS]; }
            set { Setter(DNS_IP_ADDRESS, value); }
        }

        public int MTUSize
        {
            get { return intMembers[MTU_SIZE]; }
            set { Setter(MTU_SIZE, value); }
        }

        public string SNMPReadCommunity
        {
            get { return stringMembers[SNMP_READ_COMMUNITY]; }
            set { Setter(SNMP_READ_COMMUNITY, value); }
        }

        public string SNMPWriteCommunity
        {
            get { return stringMembers[SNMP_WRITE_COMMUNITY]; }
            set { Setter(SNMP_WRITE_COMMUNITY, value); }
        }

        public bool TunnelEnabled
        {
            get { return boolMembers[TUNNEL_ENABLED]; }
            set { Setter(TUNNEL_ENABLED, value); }
        }

        public int TunnelPort
        {
            get { return intMembers[TUNNEL_PORT]; }
            set { Setter(TUNNEL_PORT, value); }
        }

        public bool WebEnabled
        {
            get { return boolMembers[WEB_ENABLED]; }
            set { Setter(WEB_ENABLED, value); }
        }

        public bool WebConfig
        {
            get { return boolMembers[WEB_CONFIG]; }
            set { Setter(WEB_CONFIG, value); }
        }

        public int WebPort
        {
            get { return intMembers[WEB_PORT]; }
            set { Setter(WEB_PORT, value); }
        }

        public bool ModbusEnabled
        {
            get { return boolMembers[MODBUS_ENABLED]; }
            set { Setter(MODBUS_ENABLED, value); }
        }

        public int ModbusPort
        {
            get { return intMembers[MODBUS_PORT]; }
            set { Setter(MODBUS_PORT, value); }
        }

        #endregion

        #region Methods

        #region Constructors

        /// <summary>
        /// Used for initializing class members and adding them to a proper list
        /// </summary>
        private void Initialize()
        {
            // The child objects must exist before Validate runs, because ValidateEmail,
            // ValidateSoap and ValidateDataLink read them without a null check.
            Email = new EmailMultilogger(parentConfiguration);
            Soap = new SoapMultilogger(parentConfiguration);
            DataLink = new DataLinkMultilogger(parentConfiguration);

            stringMembers.Add(DNS_IP_ADDRESS, "0.0.0.0");
            intMembers.Add(MTU_SIZE, 1400);
            stringMembers.Add(SNMP_READ_COMMUNITY, "public");
            stringMembers.Add(SNMP_WRITE_COMMUNITY, "private");
            boolMembers.Add(TUNNEL_ENABLED, true);
            boolMembers.Add(WEB_ENABLED, true);
            boolMembers.Add(WEB_CONFIG, true);
            boolMembers.Add(MODBUS_ENABLED, true);
            intMembers.Add(TUNNEL_PORT, 10001);
            intMembers.Add(WEB_PORT, 80);
            intMembers.Add(MODBUS_PORT, 502);
        }

        #endregion
        #region Validation
        //Validated properties
        private readonly string[] validatedProperties = new string[]
        {
            "Email",
            "Soap",
            "DataLink",
            DNS_IP_ADDRESS,
            SNMP_READ_COMMUNITY,
            SNMP_WRITE_COMMUNITY
        };
        /// <summary>
        /// Base constructor
        /// </summary>
        /// <param name="parentConfiguration">Parent configuration instance</param>
        public XPortMultilogger(Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            this.Initialize();
        }

        /// <summary>
        /// This compares only the settings used to reach the device, not the whole configuration.
        /// </summary>
        public bool IsSameCommParam(XPortMultilogger aXport)
        {
            // When both use DHCP they count as the same, whatever their address or tunnel port.
            // With static addresses, both the address and the tunnel port must match.
            if (this.IsDHCP && aXport.IsDHCP)
            {
                return true;
            }
            else if (!this.IsDHCP && !aXport.IsDHCP &&
                     this.IPAddr == aXport.IPAddr &&
                     this.TunnelPort == aXport.TunnelPort)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override string GetValidationError(string aProperty, ValidationType aType)
        {
            string valError = null;

            switch (aProperty)
            {
                // A sub-object is checked only in a global class validation. A per-property
                // request from the user interface returns no error for it here.
                case "Email":
                    if (aType == ValidationType.globalClassValidation)
                    {
                        // The child's errors are added to ValidationError under the "Email" key.
                        // valError stays null, so the base validation is still asked about this
                        // name.
                        ValidateEmail();
                    }
                    break;
                case "Soap":
                    if (aType == ValidationType.globalClassValidation)
                    {
                        ValidateSoap();
                    }
                    break;
                case "DataLink":
                    if (aType == ValidationType.globalClassValidation)
                    {
                        ValidateDataLink();
                    }
                    break;
                case SNMP_READ_COMMUNITY:
                    // SNMP community names are limited to 16 characters.
                    valError = ConfigurationValidation.ValidateString(SNMPReadCommunity, 16, Melvitia.Types.DevType.Multilogger);
                    break;
                case SNMP_WRITE_COMMUNITY:
                    valError = ConfigurationValidation.ValidateString(SNMPWriteCommunity, 16, Melvitia.Types.DevType.Multilogger);
                    break;
                case DNS_IP_ADDRESS:
                    valError = ConfigurationValidation.ValidateIPAddress(DNS, "Invalid dns address.");
                    break;

            }

            if (valError == null)
            {
                valError = base.GetValidationError(aProperty, aType);
            }

            return valError;
        }

        #region EmailValidation

        private void ValidateEmail()
        {
            if (!this.Email.Validate())
            {
                // Errors are copied from the child only when its own Validate fails.
                ValidationError.AddError("Email", this.Email.ValidationError.ErrorList);
            }
        }
        #endregion

        #region SoapValidation

        private void ValidateSoap()
        {
            if (!this.Soap.Validate())
            {
                ValidationError.AddError("Soap", this.Soap.ValidationError.ErrorList);
            }
        }
        #endregion

        #region DataLinkValidation

        private void ValidateDataLink()
        {
            if (!this.DataLink.Validate())
            {
                ValidationError.AddError("DataLink", this.DataLink.ValidationError.ErrorList);
            }
        }
        #endregion

        public override bool Validate()
        {
            // The base checks run first. The sub-objects and community strings are checked only
            // when the base validation passes.
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }
        #endregion
        #endregion
    }
}
