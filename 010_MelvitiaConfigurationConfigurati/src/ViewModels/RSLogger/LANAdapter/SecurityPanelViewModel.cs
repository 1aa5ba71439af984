/*
 * Edits the setup password of a LAN adapter: a protection switch, the password, and a confirmation
 * entry. LoadDataFrom derives the switch from whether a stored password exists. StoreDataTo writes
 * only the password, so switching protection off stores an empty password. Setting the password
 * clears the confirmation, which makes the user retype it after every change. The IDataErrorInfo
 * indexer validates both entries and records their validity for IsValid.
 */
using System.ComponentModel;
using Melvitia.Configuration.Types.XPortFlash;
using XPortFlashConfiguration = Melvitia.Configuration.Types.XPortFlash.Configuration;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.LANAdapter
{
    public class SecurityPanelViewModel : BasePanelViewModel, IDataErrorInfo
    {
        private bool valuePasswordProtection;
        private string valueSetupPassword;
        private string valueConfirmSetupPassword;

        private int maxLengthSetupPassword;

        private bool isVisiblePasswordProtection;
        private bool isVisibleSetupPassword;

        private bool isValidSetupPassword;
        private bool isValidConfirmSetupPassword;

        public bool ValuePasswordProtection
        {
            get { return valuePasswordProtection; }
            set
            {
                // Turning protection off clears the password through its setter, which also clears
                // the confirmation. Turning it on reassigns the current password, which still
                // empties the confirmation. Example: with "abc" in both boxes, switching off
                // leaves both empty, and switching back on leaves the password empty as well.
                valuePasswordProtection = value;
                ValueSetupPassword = value ? valueSetupPassword : string.Empty;
                OnPropertyChanged("IsVisibleSetupPassword");
                OnPropertyChanged("ValuePasswordProtection");
            }
        }
        public string ValueSetupPassword
        {
            get { return valueSetupPassword; }
            set
            {
                valueSetupPassword = value;
                // Any new password invalidates the earlier confirmation, so LoadDataFrom must set
                // the confirmation after the password.
                ValueConfirmSetupPassword = string.Empty;
                OnPropertyChanged("ValueSetupPassword");
            }
        }
        public string ValueConfirmSetupPassword
        {
            get { return valueConfirmSetupPassword; }
            set
            {
                valueConfirmSetupPassword = value;
                OnPropertyChanged("ValueConfirmSetupPassword");
            }
        }

        public int MaxLengthSetupPassword
        {
            get { return maxLengthSetupPassword; }
            set
            {
                maxLengthSetupPassword = value;
                OnPropertyChanged("MaxLengthSetupPassword");
            }
        }

        public bool IsVisiblePasswordProtection
        {
            get { return isVisiblePasswordProtection; }
            set
            {
                isVisiblePasswordProtection = value;
                OnPropertyChanged("IsVisiblePasswordProtection");
            }
        }

        public bool IsVisibleSetupPassword
        {
            // Shown only when the adapter supports the setup password and protection is switched
            // on.
            get { return isVisibleSetupPassword && valuePasswordProtection; }
            set
            {
                isVisibleSetupPassword = value;
                OnPropertyChanged("IsVisibleSetupPassword");
            }
        }

        public override bool IsVisible
        {
            get
            {
                return isVisiblePasswordProtection ||
                       isVisibleSetupPassword;
            }
        }

        public override bool IsValid
        {
            get
            {
                // Both flags start false until the indexer has validated each field; hidden fields
                // are marked valid.
                return isValidSetupPassword &&
                       isValidConfirmSetupPassword;
            }
        }

        public SecurityPanelViewModel()
        {
        }

        #region IDataErrorInfo

        public string Error
        {
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                var result = string.Empty;
                switch (columnName)
                {
                    case "ValueSetupPassword":
                        if (IsVisibleSetupPassword)
                        {
                            // The password must be non-empty and contain only allowed ASCII
                            // characters.
                            result = ValidationHelper.CheckSetupPassword(ValueSetupPassword);
                            isValidSetupPassword = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            isValidSetupPassword = true;
                        }
                        break;

                    case "ValueConfirmSetupPassword":
                        if (IsVisibleSetupPassword)
                        {
                            // The confirmation reports no error while the password itself is
                            // invalid, so only one message shows, on the password field.
                            result = ValidationHelper.CheckConfirmSetupPassword(ValueConfirmSetupPassword, ValueSetupPassword);
                            isValidConfirmSetupPassword = string.IsNullOrEmpty(result);
                        }
                        else
                        {
                            isValidConfirmSetupPassword = true;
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

            var password = config.GetValue(SetupItemId.SETUP_PASSWORD);

            var isVisible = config.IsSupported(SetupItemId.SETUP_PASSWORD);

            IsVisiblePasswordProtection = isVisible;
            // At this point the password field still holds its earlier value, which the setter
            // reassigns. The loaded password replaces it on the next lines.
            ValuePasswordProtection = !string.IsNullOrEmpty(password);

            IsVisibleSetupPassword = isVisible;
            // Unlike the SNMP read password, the reported maximum length is used unchanged.
            MaxLengthSetupPassword = config.GetMaxLength(SetupItemId.SETUP_PASSWORD);
            ValueSetupPassword = password;
            ValueConfirmSetupPassword = password;
        }

        public override void StoreDataTo(XPortFlashConfiguration config)
        {
            base.StoreDataTo(config);

            config.SetValue(SetupItemId.SETUP_PASSWORD, ValueSetupPassword);
        }

        #endregion
    }
}
