using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Holds the information about an application user.
    /// </summary>
    [Serializable]
    public class User : ModelBase, IDataErrorInfo, IConfigurationValidation
    {
        #region Initialization

        private void Initialize()
        {
            this.stringMembers.Add(NAME, string.Empty);
            this.intMembers.Add(AUTOLOGOFF, 0);
            this.boolMembers.Add(RESTRICTIONS, false);
            this.boolMembers.Add(SETUP, false);
            this.boolMembers.Add(DISPLAY, false);
            this.boolMembers.Add(RECORDING, false);
            this.boolMembers.Add(ALARM, false);
            this.boolMembers.Add(CONNECTIVITY, false);
            this.boolMembers.Add(SECURITY, false);

            this.stringMembers.Add(PIN_CODE, string.Empty);
            this.boolMembers.Add(PIN_ENABLED, false);

            this.intMembers.Add(TIMEOUT, 0);

            this.ValidationError = new ValidationError();
        }

        #endregion

        private readonly string[] validatedProperties = new string[] { NAME, PIN_CODE };

        /// <summary>
        /// Constructor
        /// </summary>
            public User()
        : base()
        {
            this.Initialize();
        }

        #region Public Properties

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
            /// <seealso cref="System.String" />
            public string Name {
            get { return this.stringMembers[NAME]; }
            set { this.Setter(NAME, value); }
        }

        /// <summary>
        /// Gets or sets the auto logoff time.
        /// </summary>
        /// <seealso cref="System.Int32" />
        public int AutoLogoff {
            get { return this.intMembers[AUTOLOGOFF]; }
            set { this.Setter(AUTOLOGOFF, value); }
        }

        /// <summary>
        /// Boolean value indicates whether restrictions are enabled or not.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Restrictions {
            get { return this.boolMembers[RESTRICTIONS]; }
            set
            {
                this.boolMembers[RESTRICTIONS] = value;

                // if we are disabling user limiations, limit all the accesses as well.
                if (value == false)
                {
                    this.Setup = false;
                    this.Display = false;
                    this.Connectivity = false;
                    this.Recording = false;
                    this.Alarm = false;
                    this.Security = false;
                    if (this is MultiloggerUser)
                    {
                        (this as MultiloggerUser).Clear = false;
                    }
                }
            }
        }

        /// <summary>
        /// Access to setup Menu.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Setup {
            get { return this.boolMembers[SETUP]; }
            set { this.boolMembers[SETUP] = value; }
        }

        /// <summary>
        /// Access to the display menu.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Display {
            get { return this.boolMembers[DISPLAY]; }
            set { this.boolMembers[DISPLAY] = value; }
        }

        /// <summary>
        /// Access to the recording settings menu.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Recording {
            get { return this.boolMembers[RECORDING]; }
            set
            {
                this.boolMembers[RECORDING] = value;
            }
        }

        /// <summary>
        /// Access to connectivity to the system.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Connectivity {
            get { return this.boolMembers[CONNECTIVITY]; }
            set { this.boolMembers[CONNECTIVITY] = value; }
        }

        /// <summary>
        /// Access to alarm settings.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Alarm {
            get { return this.boolMembers[ALARM]; }
            set { this.boolMembers[ALARM] = value; }
        }

        /// <summary>
        /// Access to security menu.
        /// </summary>
        /// <seealso cref="System.Boolean" />
        public bool Security {
            get { return this.boolMembers[SECURITY]; }
            set { this.boolMembers[SECURITY] = value; }
        }

        /// <summary>
        /// Gets or sets the PIN to be used.
        /// On the instrument we want to store this in encrypted format.
        /// The UI needs to unencrypt values for online/offline operating.
        /// </summary>
        /// <seealso cref="System.String" />
        public string PIN {
            get { return this.stringMembers[PIN_CODE]; }
            set { this.Setter(PIN_CODE, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the PIN number is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [PIN enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool PINEnabled {
            get
            {
                return this.boolMembers[PIN_ENABLED];
            }
            set
            {
                this.Setter(PIN_ENABLED, value);

                if (value == false)
                {
                    // When you disable PIN we want to clear the PIN text field.
                    this.PIN = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        public int TimeOut {
            get
            {
                return this.intMembers[TIMEOUT];
            }
            set
            {
                this.Setter(TIMEOUT, value);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the current user to a user that is passed in.
        /// </summary>
        /// <param name="aUser">The user to copy to.</param>
        public virtual void Copy(User aUser)
        {
            aUser.AutoLogoff = this.AutoLogoff;
            aUser.Name = this.Name;
            aUser.PIN = this.PIN;
            aUser.Restrictions = this.Restrictions;
            aUser.Setup = this.Setup;
            aUser.Display = this.Display;
            aUser.Connectivity = this.Connectivity;
            aUser.Recording = this.Recording;
            aUser.Alarm = this.Alarm;
            aUser.Security = this.Security;
            aUser.PINEnabled = this.PINEnabled;
            aUser.TimeOut = this.TimeOut;
        }
        #endregion

        #region Private Constants

        // member variable names
        private const string NAME = "Name";
        private const string AUTOLOGOFF = "AutoLogoff";
        private const string RESTRICTIONS = "Restrictions";
        private const string SETUP = "Setup";
        private const string DISPLAY = "Display";
        private const string RECORDING = "Recording";
        private const string ALARM = "Alarm";
        private const string CONNECTIVITY = "Connectivity";
        private const string SECURITY = "Security";
        private const string PIN_CODE = "Pin";
        private const string PIN_ENABLED = "PINEnabled";
        private const string TIMEOUT = "TimeOut";

        #endregion

        #region Validation

        /// <summary>
        /// Gets an error message indicating what is wrong with this ModelBase.
        /// this is used for parent class validation, used during pattern matching and saving.
        /// </summary>
        [XmlIgnore]
        public string Error => null;

        /// <summary>
        /// Validates the property passed into the function.
        /// this is used for user interface validation.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns>The error string.</returns>
        [XmlIgnore]
        public string this[string propertyName] => this.GetValidationError(propertyName, ValidationType.userInterfaceValidation);

        /// <summary>
        /// The list of validation error messages.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.List" />
        [XmlIgnore]
        public ValidationError ValidationError { get; set; }

        /// <summary>
        /// Class that checks for errors and validates class structure.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is valid]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Validate()
        {
            // clear last set of error messages
            this.ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(this.validatedProperties, this.GetValidationError, this.ValidationError);
        }

        /// <summary>
        /// Overridable Method that checks for errors and validates property values.
        /// </summary>
        /// <param name="aPropertyName">The name of the property to validate.</param>
        /// <param name="aValidationType">Validation type enum.</param>
        /// <returns>
        /// Error message.
        /// </returns>
          public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case NAME:
                    if (aValidationType == ValidationType.globalClassValidation || aValidationType == ValidationType.patternValidation)
                        error = ValidateName();
                    break;

                case PIN_CODE:
                    if (aValidationType == ValidationType.globalClassValidation)
                        error = ValidatePIN();
                    break;
            }

            return error;
        }

        #region Validation Methods

        internal string ValidateName()
        {
            return null;
        }
        internal string ValidatePIN()
        {
            return null;
        }

        #endregion
        #endregion
    }
}
