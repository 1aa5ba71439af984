/*
 * Shows the e-mail settings of an XPort flash configuration: an on/off switch, a server address, a
 * sender and four recipients. Each item keeps a raw support flag from the configuration. For the
 * six fields other than the switch, the public IsVisible getters combine that flag with the
 * switch, so turning e-mail off hides those fields and makes their checks pass. The indexer checks
 * one field per call and caches the outcome in an isValid flag, and IsValid ANDs those flags
 * together, so IsValid is false until every field has been checked once. LoadDataFrom sets the
 * switch's support flag before its value. StoreDataTo writes every item back whether or not it is
 * visible, with the switch written as the text of a bool.
 */
using Melvitia.Configuration.Types.XPortFlash;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    public class SMTPPanelViewModel : BasePanelViewModel, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// This is the gate for the visibility of the six fields below it and, through that, for
        /// whether their checks run.
        /// </summary>
        private bool valueEnabledEMail;
        private string valueServerIP;
        private string valueSenderAddress;
        private string valueRecipient1;
        private string valueRecipient2;
        private string valueRecipient3;
        private string valueRecipient4;

        /// <summary>
        /// Character limits for the text boxes, each one below the configuration's stored maximum.
        /// The server address has no limit here, and only the IP address check bounds it.
        /// </summary>
        private int maxLengthSenderAddress;
        private int maxLengthRecipient1;
        private int maxLengthRecipient2;
        private int maxLengthRecipient3;
        private int maxLengthRecipient4;

        /// <summary>
        /// Raw support flags set from the configuration. Every public getter except the switch's
        /// also requires e-mail to be on.
        /// </summary>
        private bool isVisibleEnabledEMail;
        private bool isVisibleServerIP;
        private bool isVisibleSenderAddress;
        private bool isVisibleRecipient1;
        private bool isVisibleRecipient2;
        private bool isVisibleRecipient3;
        private bool isVisibleRecipient4;

        /// <summary>
        /// Cached outcomes of the indexer checks. Each stays false until the indexer is queried for
        /// its property.
        /// </summary>
        private bool isValidServerIP;
        private bool isValidSenderAddress;
        private bool isValidRecipient1;
        private bool isValidRecipient2;
        private bool isValidRecipient3;
        private bool isValidRecipient4;

        public bool ValueEnabledEMail
        {
            get
            {
                return this.valueEnabledEMail;
            }
            set
            {
                this.valueEnabledEMail = value;
                // Querying the indexer for each field recomputes its isValid flag against the new
                // switch state. For example, turning e-mail off marks all six fields valid. This
                // happens before bindings are told that visibility changed.
                foreach (string name in new[] { "ValueServerIP", "ValueSenderAddress", "ValueRecipient1", "ValueRecipient2", "ValueRecipient3", "ValueRecipient4" })
                {
                    string unused = this[name];
                }
                // The getters of these six properties depend on the switch, so they must be raised
                // again even though their stored flags are unchanged.
                this.OnPropertyChanged("IsVisibleServerIP");
                this.OnPropertyChanged("IsVisibleSenderAddress");
                this.OnPropertyChanged("IsVisibleRecipient1");
                this.OnPropertyChanged("IsVisibleRecipient2");
                this.OnPropertyChanged("IsVisibleRecipient3");
                this.OnPropertyChanged("IsVisibleRecipient4");

                this.OnPropertyChanged("ValueEnabledEMail");
            }
        }

        public string ValueServerIP
        {
            get
            {
                return this.valueServerIP;
            }
            set
            {
                // Value setters only notify. The check runs when a binding or the switch setter
                // queries the indexer afterwards.
                this.valueServerIP = value;
                this.OnPropertyChanged("ValueServerIP");
            }
        }

        public string ValueSenderAddress
        {
            get
            {
                return this.valueSenderAddress;
            }
            set
            {
                this.valueSenderAddress = value;
                this.OnPropertyChanged("ValueSenderAddress");
            }
        }

        public string ValueRecipient1
        {
            get
            {
                return this.valueRecipient1;
            }
            set
            {
                this.valueRecipient1 = value;
                this.OnPropertyChanged("ValueRecipient1");
            }
        }

        public string ValueRecipient2
        {
            get
            {
                return this.valueRecipient2;
            }
            set
            {
                this.valueRecipient2 = value;
                this.OnPropertyChanged("ValueRecipient2");
            }
        }

        public string ValueRecipient3
        {
            get
            {
                return this.valueRecipient3;
            }
            set
            {
                this.valueRecipient3 = value;
                this.OnPropertyChanged("ValueRecipient3");
            }
        }

        public string ValueRecipient4
        {
            get
            {
                return this.valueRecipient4;
            }
            set
            {
                this.valueRecipient4 = value;
                this.OnPropertyChanged("ValueRecipient4");
            }
        }

        public int MaxLengthSenderAddress
        {
            get
            {
                return this.maxLengthSenderAddress;
            }
            set
            {
                this.maxLengthSenderAddress = value;
                this.OnPropertyChanged("MaxLengthSenderAddress");
            }
        }

        public int MaxLengthRecipient1
        {
            get
            {
                return this.maxLengthRecipient1;
            }
            set
            {
                this.maxLengthRecipient1 = value;
                this.OnPropertyChanged("MaxLengthRecipient1");
            }
        }

        public int MaxLengthRecipient2
        {
            get
            {
                return this.maxLengthRecipient2;
            }
            set
            {
                this.maxLengthRecipient2 = value;
                this.OnPropertyChanged("MaxLengthRecipient2");
            }
        }

        public int MaxLengthRecipient3
        {
            get
            {
                return this.maxLengthRecipient3;
            }
            set
            {
                this.maxLengthRecipient3 = value;
                this.OnPropertyChanged("MaxLengthRecipient3");
            }
        }

        public int MaxLengthRecipient4
        {
            get
            {
                return this.maxLengthRecipient4;
            }
            set
            {
                this.maxLengthRecipient4 = value;
                this.OnPropertyChanged("MaxLengthRecipient4");
            }
        }

        public bool IsVisibleEnabledEMail
        {
            get
            {
                return this.isVisibleEnabledEMail;
            }
            set
            {
                this.isVisibleEnabledEMail = value;
                this.OnPropertyChanged("IsVisibleEnabledEMail");
            }
        }

        //the items is not visible iven if it's flag is visible
        //because it should be disable, when EnabledEMail is false

        public bool IsVisibleServerIP
        {
            // Example: if the item is supported but e-mail is off, this returns false, so the
            // field is hidden and the indexer counts it as valid.
            get
            {
                return this.isVisibleServerIP && this.valueEnabledEMail;
            }
            set
            {
                // Stores only the raw flag, and the switch is applied on read. This setter does
                // not raise IsVisible, which is computed from these raw flags.
                this.isVisibleServerIP = value;
                this.OnPropertyChanged("IsVisibleServerIP");
            }
        }

        public bool IsVisibleSenderAddress
        {
            get
            {
                return this.isVisibleSenderAddress && this.valueEnabledEMail;
            }
            set
            {
                this.isVisibleSenderAddress = value;
                this.OnPropertyChanged("IsVisibleSenderAddress");
            }
        }

        public bool IsVisibleRecipient1
        {
            get
            {
                return this.isVisibleRecipient1 && this.valueEnabledEMail;
            }
            set
            {
                this.isVisibleRecipient1 = value;
                this.OnPropertyChanged("IsVisibleRecipient1");
            }
        }

        public bool IsVisibleRecipient2
        {
            get
            {
                return this.isVisibleRecipient2 && this.valueEnabledEMail;
            }
            set
            {
                this.isVisibleRecipient2 = value;
                this.OnPropertyChanged("IsVisibleRecipient2");
            }
        }

        public bool IsVisibleRecipient3
        {
            get
            {
                return this.isVisibleRecipient3 && this.valueEnabledEMail;
            }
            set
            {
                this.isVisibleRecipient3 = value;
                this.OnPropertyChanged("IsVisibleRecipient3");
            }
        }

        public bool IsVisibleRecipient4
        {
            get
            {
                return this.isVisibleRecipient4 && this.valueEnabledEMail;
            }
            set
            {
                this.isVisibleRecipient4 = value;
                this.OnPropertyChanged("IsVisibleRecipient4");
            }
        }

        public override bool IsVisible
        {
            get
            {
                // Uses the raw support flags rather than the switch-gated getters. The panel
                // therefore stays listed while e-mail is off, as long as any item is supported.
                return this.isVisibleEnabledEMail || this.isVisibleServerIP || this.isVisibleSenderAddress
                    || this.isVisibleRecipient1 || this.isVisibleRecipient2 || this.isVisibleRecipient3 || this.isVisibleRecipient4;
            }
        }

        public override bool IsValid
        {
            get
            {
                // The switch itself has no check. One failing field makes the whole panel invalid,
                // and MainPanelViewModel.IsValid with it.
                return this.isValidServerIP && this.isValidSenderAddress
                    && this.isValidRecipient1 && this.isValidRecipient2 && this.isValidRecipient3 && this.isValidRecipient4;
            }
        }

        public SMTPPanelViewModel()
        {

        }

        public string Error => string.Empty;

        /// <summary>
        /// Bindings call this with a property name, and the returned message is empty when the
        /// field passes. Each field is checked only while its switch-gated getter is true;
        /// otherwise it is marked valid. A name with no case returns empty and leaves every flag as
        /// it was.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;

                switch (columnName)
                {
                    case "ValueServerIP":
                        if (this.IsVisibleServerIP)
                        {
                            // The server field uses the IP address check, and the sender and all
                            // four recipients use the ASCII check.
                            result = ValidationHelper.CheckIPAddress(this.ValueServerIP);
                            this.isValidServerIP = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            this.isValidServerIP = true;
                        }
                        break;

                    case "ValueSenderAddress":
                        if (this.IsVisibleSenderAddress)
                        {
                            result = ValidationHelper.CheckASCIIChars(this.ValueSenderAddress);
                            this.isValidSenderAddress = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            this.isValidSenderAddress = true;
                        }
                        break;

                    case "ValueRecipient1":
                        if (this.IsVisibleRecipient1)
                        {
                            result = ValidationHelper.CheckASCIIChars(this.ValueRecipient1);
                            this.isValidRecipient1 = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            this.isValidRecipient1 = true;
                        }
                        break;

                    case "ValueRecipient2":
                        if (this.IsVisibleRecipient2)
                        {
                            result = ValidationHelper.CheckASCIIChars(this.ValueRecipient2);
                            this.isValidRecipient2 = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            this.isValidRecipient2 = true;
                        }
                        break;

                    case "ValueRecipient3":
                        if (this.IsVisibleRecipient3)
                        {
                            result = ValidationHelper.CheckASCIIChars(this.ValueRecipient3);
                            this.isValidRecipient3 = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            this.isValidRecipient3 = true;
                        }
                        break;

                    case "ValueRecipient4":
                        if (this.IsVisibleRecipient4)
                        {
                            result = ValidationHelper.CheckASCIIChars(this.ValueRecipient4);
                            this.isValidRecipient4 = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            this.isValidRecipient4 = true;
                        }
                        break;

                    default:
                        break;
                }

                // Raised after every query so IsValid bindings see the flag updated above.
                this.OnPropertyChanged("IsValid");
                return result;
            }
        }

        public override void LoadDataFrom(Melvitia.Configuration.Types.XPortFlash.Configuration config)
        {
            base.LoadDataFrom(config);

            // TryParse leaves bvalue false for null or unparsable text. It accepts True or False
            // in any letter case, which matches what StoreDataTo writes with ToString.
            bool bvalue = false;
            bool.TryParse(config.GetValue(SetupItemId.SMTP_ENABLED), out bvalue);
            // The support flag is set before the value. The ValueEnabledEMail setter then rechecks
            // the six other fields. At that point they still hold their values and flags from
            // before this load, because they are loaded below.
            this.IsVisibleEnabledEMail = config.IsSupported(SetupItemId.SMTP_ENABLED);
            this.ValueEnabledEMail = bvalue;

            this.IsVisibleServerIP = config.IsSupported(SetupItemId.SMTP_IP);
            this.ValueServerIP = config.GetValue(SetupItemId.SMTP_IP);

            this.IsVisibleSenderAddress = config.IsSupported(SetupItemId.EMAIL_SENDER);
            // Example: a stored maximum of 64 gives a limit of 63 characters.
            this.MaxLengthSenderAddress = config.GetMaxLength(SetupItemId.EMAIL_SENDER) - 1; //-1 for termination;
            this.ValueSenderAddress = config.GetValue(SetupItemId.EMAIL_SENDER);

            // The four recipients follow the same three steps as the sender: support flag, then
            // limit, then value.
            this.IsVisibleRecipient1 = config.IsSupported(SetupItemId.EMAIL_RECIPIENT_1);
            this.MaxLengthRecipient1 = config.GetMaxLength(SetupItemId.EMAIL_RECIPIENT_1) - 1; //-1 for termination;
            this.ValueRecipient1 = config.GetValue(SetupItemId.EMAIL_RECIPIENT_1);

            this.IsVisibleRecipient2 = config.IsSupported(SetupItemId.EMAIL_RECIPIENT_2);
            this.MaxLengthRecipient2 = config.GetMaxLength(SetupItemId.EMAIL_RECIPIENT_2) - 1; //-1 for termination;
            this.ValueRecipient2 = config.GetValue(SetupItemId.EMAIL_RECIPIENT_2);

            this.IsVisibleRecipient3 = config.IsSupported(SetupItemId.EMAIL_RECIPIENT_3);
            this.MaxLengthRecipient3 = config.GetMaxLength(SetupItemId.EMAIL_RECIPIENT_3) - 1; //-1 for termination;
            this.ValueRecipient3 = config.GetValue(SetupItemId.EMAIL_RECIPIENT_3);

            this.IsVisibleRecipient4 = config.IsSupported(SetupItemId.EMAIL_RECIPIENT_4);
            this.MaxLengthRecipient4 = config.GetMaxLength(SetupItemId.EMAIL_RECIPIENT_4) - 1; //-1 for termination;
            this.ValueRecipient4 = config.GetValue(SetupItemId.EMAIL_RECIPIENT_4);

        }

        public override void StoreDataTo(Melvitia.Configuration.Types.XPortFlash.Configuration config)
        {
            base.StoreDataTo(config);

            // Written as True or False, which bool.TryParse in LoadDataFrom reads back.
            config.SetValue(SetupItemId.SMTP_ENABLED, this.ValueEnabledEMail.ToString());
            // These fields are written even when they are hidden or e-mail is off. The values
            // loaded for them go back unchanged unless the user edited them.
            config.SetValue(SetupItemId.SMTP_IP, this.ValueServerIP);
            config.SetValue(SetupItemId.EMAIL_SENDER, this.ValueSenderAddress);

            config.SetValue(SetupItemId.EMAIL_RECIPIENT_1, this.ValueRecipient1);
            config.SetValue(SetupItemId.EMAIL_RECIPIENT_2, this.ValueRecipient2);
            config.SetValue(SetupItemId.EMAIL_RECIPIENT_3, this.ValueRecipient3);
            config.SetValue(SetupItemId.EMAIL_RECIPIENT_4, this.ValueRecipient4);
        }
    }
}
