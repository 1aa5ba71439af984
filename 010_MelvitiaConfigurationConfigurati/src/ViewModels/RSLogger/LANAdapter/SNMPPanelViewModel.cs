/*
 * Edits the SNMP settings of a LAN adapter: whether traps are enabled, a read password, and three
 * trap recipient addresses. LoadDataFrom fills the values and per-item supported flags from the
 * adapter configuration, and StoreDataTo writes all five values back. Each password or recipient
 * field is visible only when it is supported and traps are on. The IDataErrorInfo indexer returns
 * the error text for a field and also records that field's validity, which IsValid combines;
 * hidden fields count as valid.
 */
using System.ComponentModel;
using Melvitia.Configuration.Types.XPortFlash;
using XPortFlashConfiguration = Melvitia.Configuration.Types.XPortFlash.Configuration;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    public class SNMPPanelViewModel : BasePanelViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Each item keeps three kinds of state: its value, whether the adapter supports it, and
        /// the result of its last validation.
        /// </summary>
        private bool valueEnabledTrap;
        private string valueReadPassword;
        private string valueRecipient1IP;
        private string valueRecipient2IP;
        private string valueRecipient3IP;

        private int maxLengthReadPassword;

        private bool isVisibleEnabledTrap;
        private bool isVisibleReadPassword;
        private bool isVisibleRecipient1IP;
        private bool isVisibleRecipient2IP;
        private bool isVisibleRecipient3IP;

        /// <summary>
        /// The validity flags start as false and are set only when the indexer is queried. IsValid
        /// therefore stays false until every field has been validated at least once.
        /// </summary>
        private bool isValidReadPassword;
        private bool isValidRecipient1IP;
        private bool isValidRecipient2IP;
        private bool isValidRecipient3IP;

        public bool ValueEnabledTrap
        {
            get { return valueEnabledTrap; }
            set
            {
                // Raising the visibility names makes bindings re-read the visibility getters,
                // which depend on this switch. Raising the value names lets bindings that validate
                // through IDataErrorInfo re-query each field, so a field hidden by turning traps
                // off is marked valid again.
                valueEnabledTrap = value;
                OnPropertyChanged("IsVisibleReadPassword");
                OnPropertyChanged("IsVisibleRecipient1IP");
                OnPropertyChanged("IsVisibleRecipient2IP");
                OnPropertyChanged("IsVisibleRecipient3IP");
                OnPropertyChanged("ValueReadPassword");
                OnPropertyChanged("ValueRecipient1IP");
                OnPropertyChanged("ValueRecipient2IP");
                OnPropertyChanged("ValueRecipient3IP");
                OnPropertyChanged("ValueEnabledTrap");
            }
        }
        public string ValueReadPassword
        {
            get { return valueReadPassword; }
            set
            {
                valueReadPassword = value;
                OnPropertyChanged("ValueReadPassword");
            }
        }
        public string ValueRecipient1IP
        {
            get { return valueRecipient1IP; }
            set
            {
                valueRecipient1IP = value;
                OnPropertyChanged("ValueRecipient1IP");
            }
        }
        public string ValueRecipient2IP
        {
            get { return valueRecipient2IP; }
            set
            {
                valueRecipient2IP = value;
                OnPropertyChanged("ValueRecipient2IP");
            }
        }
        public string ValueRecipient3IP
        {
            get { return valueRecipient3IP; }
            set
            {
                valueRecipient3IP = value;
                OnPropertyChanged("ValueRecipient3IP");
            }
        }

        /// <summary>
        /// Set from the adapter's reported maximum minus one; see LoadDataFrom.
        /// </summary>
        public int MaxLengthReadPassword
        {
            get { return maxLengthReadPassword; }
            set
            {
                maxLengthReadPassword = value;
                OnPropertyChanged("MaxLengthReadPassword");
            }
        }

        public bool IsVisibleEnabledTrap
        {
            get { return isVisibleEnabledTrap; }
            set
            {
                isVisibleEnabledTrap = value;
                OnPropertyChanged("IsVisibleEnabledTrap");
            }
        }
        public bool IsVisibleReadPassword
        {
            // Visible only when the adapter supports the item and traps are enabled. The same rule
            // holds for the three recipient fields.
            get { return isVisibleReadPassword && valueEnabledTrap; }
            set
            {
                isVisibleReadPassword = value;
                OnPropertyChanged("IsVisibleReadPassword");
            }
        }
        public bool IsVisibleRecipient1IP
        {
            get { return isVisibleRecipient1IP && valueEnabledTrap; }
            set
            {
                isVisibleRecipient1IP = value;
                OnPropertyChanged("IsVisibleRecipient1IP");
            }
        }
        public bool IsVisibleRecipient2IP
        {
            get { return isVisibleRecipient2IP && valueEnabledTrap; }
            set
            {
                isVisibleRecipient2IP = value;
                OnPropertyChanged("IsVisibleRecipient2IP");
            }
        }
        public bool IsVisibleRecipient3IP
        {
            get { return isVisibleRecipient3IP && valueEnabledTrap; }
            set
            {
                isVisibleRecipient3IP = value;
                OnPropertyChanged("IsVisibleRecipient3IP");
            }
        }

        /// <summary>
        /// True when the adapter supports any SNMP item. It uses the raw supported flags, so the
        /// panel stays visible with traps switched off.
        /// </summary>
        public override bool IsVisible
        {
            get
            {
                return isVisibleEnabledTrap ||
                       isVisibleReadPassword ||
                       isVisibleRecipient1IP ||
                       isVisibleRecipient2IP ||
                       isVisibleRecipient3IP;
            }
        }

        /// <summary>
        /// All four checked fields must have passed their last validation; the trap switch itself
        /// is not validated.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return isValidReadPassword &&
                       isValidRecipient1IP &&
                       isValidRecipient2IP &&
                       isValidRecipient3IP;
            }
        }

        public SNMPPanelViewModel()
        {
        }

        #region IDataErrorInfo

        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Each query re-validates the named field and, as a side effect, updates its validity
        /// flag. It then raises IsValid so anything bound to it re-reads the combined result. An
        /// unknown name returns an empty string and changes no flag.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = string.Empty;
                switch (columnName)
                {
                    case "ValueReadPassword":
                        // A hidden field is not checked and counts as valid. A visible field is
                        // valid when the ASCII-character check returns no message. The three
                        // recipient cases below follow the same pattern.
                        if (IsVisibleReadPassword)
                        {
                            result = ValidationHelper.CheckASCIIChars(ValueReadPassword);
                            isValidReadPassword = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            isValidReadPassword = true;
                        }
                        break;
                    case "ValueRecipient1IP":
                        if (IsVisibleRecipient1IP)
                        {
                            result = ValidationHelper.CheckASCIIChars(ValueRecipient1IP);
                            isValidRecipient1IP = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            isValidRecipient1IP = true;
                        }
                        break;
                    case "ValueRecipient2IP":
                        if (IsVisibleRecipient2IP)
                        {
                            result = ValidationHelper.CheckASCIIChars(ValueRecipient2IP);
                            isValidRecipient2IP = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            isValidRecipient2IP = true;
                        }
                        break;
                    case "ValueRecipient3IP":
                        if (IsVisibleRecipient3IP)
                        {
                            result = ValidationHelper.CheckASCIIChars(ValueRecipient3IP);
                            isValidRecipient3IP = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            isValidRecipient3IP = true;
                        }
                        break;
                    default:
                        break;
                }
                OnPropertyChanged("IsValid");
                return result;
            }
        }

        #endregion

        #region Load and Store

        public override void LoadDataFrom(XPortFlashConfiguration config)
        {
            base.LoadDataFrom(config);

            // The local variable shadows the field. TryParse leaves it false when the stored value
            // is missing or is not a boolean string such as "True" or "false".
            var valueEnabledTrap = false;
            bool.TryParse(config.GetValue(SetupItemId.SNMP_ENABLED), out valueEnabledTrap);
            // Each supported flag is assigned before its value, so a validation triggered by the
            // value's change notification already sees whether the item is shown.
            IsVisibleEnabledTrap = config.IsSupported(SetupItemId.SNMP_ENABLED);
            ValueEnabledTrap = valueEnabledTrap;

            IsVisibleReadPassword = config.IsSupported(SetupItemId.SNMP_READ_PASSWORD);
            // The reported maximum length is reduced by one: a maximum of 32 gives the text box a
            // limit of 31 characters.
            MaxLengthReadPassword = config.GetMaxLength(SetupItemId.SNMP_READ_PASSWORD) - 1;
            ValueReadPassword = config.GetValue(SetupItemId.SNMP_READ_PASSWORD);

            IsVisibleRecipient1IP = config.IsSupported(SetupItemId.TRAP_IP_1);
            ValueRecipient1IP = config.GetValue(SetupItemId.TRAP_IP_1);
            IsVisibleRecipient2IP = config.IsSupported(SetupItemId.TRAP_IP_2);
            ValueRecipient2IP = config.GetValue(SetupItemId.TRAP_IP_2);
            IsVisibleRecipient3IP = config.IsSupported(SetupItemId.TRAP_IP_3);
            ValueRecipient3IP = config.GetValue(SetupItemId.TRAP_IP_3);
        }

        public override void StoreDataTo(XPortFlashConfiguration config)
        {
            base.StoreDataTo(config);

            // bool.ToString writes "True" or "False", which bool.TryParse in LoadDataFrom reads
            // back. Values are written even for hidden or unsupported items.
            config.SetValue(SetupItemId.SNMP_ENABLED, ValueEnabledTrap.ToString());
            config.SetValue(SetupItemId.SNMP_READ_PASSWORD, ValueReadPassword);
            config.SetValue(SetupItemId.TRAP_IP_1, ValueRecipient1IP);
            config.SetValue(SetupItemId.TRAP_IP_2, ValueRecipient2IP);
            config.SetValue(SetupItemId.TRAP_IP_3, ValueRecipient3IP);
        }

        #endregion
    }
}
