/*
 * Backs a dialog where the user types a password twice, and OK is enabled only while both entries
 * are non-empty and equal. On OK the password is encoded with the system default encoding and
 * hashed with SHA-1. The first 12 bytes of the digest are copied into the parent's security
 * settings, security is enabled, and the dialog closes. Cancel only closes the dialog through the
 * root view model. Data-error reporting checks only the verification field and flags it while the
 * two entries differ.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    public class SecurityPasswordDialogViewModel : ViewModelBase, IDataErrorInfo, IConfigurationValidation
    {
        #region Private Members
        private SecurityViewModel parent;
        private string passwordString;
        private string verificationPasswordString;

        /// <summary>
        /// Only the verification field is listed, so Validate checks whether the two entries match
        /// and nothing else.
        /// </summary>
        private readonly string[] validatedProperties = 
        { 
				"VerificationPasswordString"
            };
        #endregion

        #region Commands

        /// <summary>
        /// Property for the Command to cancel changes done to a password.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Property for the Command to Ok changes done to a password.
        /// </summary>
        public ICommand OkCommand { get; private set; }

        #endregion

        #region Public Properties
        /// <summary>
        /// Property where the user writes the password.
        /// </summary>
        public string PasswordString
        {
            get
            {
                return passwordString;
            }
            set
            {
                passwordString = value;
                OnPropertyChanged("PasswordString");
                // IsPasswordVerified is derived from both strings, so each setter also announces
                // that it changed.
                OnPropertyChanged("IsPasswordVerified");
            }
        }

        /// <summary>
        /// Property where the user re-writes the password for verification.
        /// </summary>
        public string VerificationPasswordString
        {
            get
            {
                return verificationPasswordString;
            }
            set
            {
                verificationPasswordString = value;
                OnPropertyChanged("VerificationPasswordString");
                OnPropertyChanged("IsPasswordVerified");
            }
        }

        /// <summary>
        /// Property that tells if the passwords provided match.
        /// </summary>
        public bool IsPasswordVerified
        {
            get
            {
                // A null or empty value in either field fails verification, even when both are
                // empty, so two blank fields never enable OK.
                if (string.IsNullOrEmpty(PasswordString) ||
                    string.IsNullOrEmpty(VerificationPasswordString))
                {
                    return false;
                }

                // string.Compare here is culture-sensitive and case-sensitive. "abc" against "abc"
                // gives 0 and returns true, while "abc" against "ABC" gives a non-zero result and
                // returns false.
                return (string.Compare(PasswordString, VerificationPasswordString) == 0);
            }
        }

        #endregion

        #region Constructor
        public SecurityPasswordDialogViewModel(SecurityViewModel aParent)
        {
            parent = aParent;
            // ValidationError is created in the constructor so Validate can clear its list on
            // first use.
            ValidationError = new ValidationError();
            InitializeCommands();
        }

        #endregion

        #region Private Methods
        private void InitializeCommands()
        {
            CancelCommand = new RelayCommand(
                    o =>
                    {
                        // Close the dialog.
                        parent.RootMainViewModel.IsModalView = false;
                    });

            OkCommand = new RelayCommand(
                    o =>
                    {
                        if (IsPasswordVerified)
                        {
                            // Get bytes from the password string
                            var esAsASCIIEncoder = Encoding.Default;
                            // The bytes that get hashed depend on the machine's default encoding.
                            var esBytes = esAsASCIIEncoder.GetBytes(PasswordString);

                            // Compute the hash of the bytes
                            var sha1 = new SHA1CryptoServiceProvider();
                            var abValue = sha1.ComputeHash(esBytes);

                            // SHA-1 yields a 20-byte digest, and this guard throws if fewer than
                            // 12 bytes come back.
                            if (abValue.Length < 12)
                                throw new IndexOutOfRangeException(StrLocal.ExcMessage12);
                            // Overwrites the first 12 bytes of the existing PasswordHash array in
                            // place. That array must hold at least 12 bytes, or Array.Copy throws.
                            Array.Copy(abValue, 0, parent.ConfData.Security.PasswordHash, 0, 12);

                            parent.ConfData.Security.Enabled = true;

                            parent.RootMainViewModel.IsModalView = false;
                            // The modal closes first, and then the parent raises a change for
                            // Enabled so views bound to it refresh after the hash is stored.
                            parent.OnPropertyChanged("Enabled");
                        }
                    },
                    o =>
                    {
                        // The can-execute check uses the same match rule, so OK stays unavailable
                        // until both entries agree.
                        return IsPasswordVerified;
                    });
        }
        #endregion

        #region IConfigurationValidation

        public string Error
        {
            // Null means there is no object-level error; errors are reported per property through
            // the indexer.
            get { return null; }
        }

        public string this[string propName]
        {
            // WPF's data-error binding calls this indexer for each bound property name, and it
            // always validates as user-interface input.
            get { return GetValidationError(propName, ValidationType.userInterfaceValidation); }
        }

        public ValidationError ValidationError { get; set; }

        public bool Validate()
        {
            ValidationError.ErrorList.Clear();
            // The list is cleared first so errors from an earlier run do not carry over into this
            // result.
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        public string GetValidationError(string aProperty, ValidationType aType)
        {
            // Any other property name yields null, which means no error.
            if (aProperty == "VerificationPasswordString")
                return ValidateVerificationPasswordString();

            return null;
        }

        string ValidateVerificationPasswordString()
        {
            string error = null;
            if (!IsPasswordVerified)
                error = "The passwords do not match.";

            return error;
        }

        #endregion
    }
}
