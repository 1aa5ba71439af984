using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Keeps track of security settings and methods.
    /// </summary>
    [Serializable]
    [XmlRoot("Security")]
    public class Security : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        #region Private Constants

        // member variable names
        private const string ENABLED = "Enabled";

        #endregion

        private System.Collections.Generic.List<User> users;

        #region Public Fields

        /// <summary>
        /// A variable that keeps track of the enable property of security. This property refers to the security system in the application as a whole.
        ///
        /// When this property is false, the system is for the most part unsecured. When it is true, the different parts of the program refer to the
        /// share property to determine if that portion of the program should be secured from unathorized users.
        /// </summary>
            /// <seealso cref="System.Boolean" />
            public bool Enabled {
            get { return boolMembers[ENABLED]; }
            set { Setter(ENABLED, value); }
        }

        /// <summary>
        /// A list of the users of the application.
        /// </summary>
        /// <seealso cref="System.Collections.Generic.List" />
        public System.Collections.Generic.List<User> Users {
            get { return this.users; }
            set { this.users = value; }
        }

        #endregion

        private readonly string[] validatedProperties = new string[] { "Users" };

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentConfigurtaion"></param>
        public Security(Configuration parentConfigurtaion)
        : base(parentConfigurtaion)
        {
            this.boolMembers.Add(ENABLED, false);
            this.Users = new System.Collections.Generic.List<User>();
            this.ValidationError = new ValidationError();
        }

        /// <summary>
        /// Tells whether the given user has a PIN enabled.
        /// </summary>
        /// <param name="aItem">The user to check.</param>
        /// <returns><c>true</c> if the user has a PIN enabled; otherwise, <c>false</c>.</returns>
        protected bool InternalPINEnabled(User aItem)
        {
            return aItem.PINEnabled();
        }

        /// <summary>
        /// Tells whether at least one user has a PIN enabled.
        /// </summary>
        /// <returns><c>true</c> if a user with a PIN exists; otherwise, <c>false</c>.</returns>
        public bool ValidPINExists()
        {
            foreach (User user in this.Users)
            {
                if (this.InternalPINEnabled(user))
                {
                    return true;
                }
            }

            return false;
        }

        #region Validation

        /// <summary>
        /// Gets an error message indicating what is wrong with this ConfigurationSecurity.
        /// </summary>
        [XmlIgnore]
        public string Error => null;

        /// <summary>
        /// Validates the property passed into the function.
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
                case "Users":
                    error = ValidateUsers();
                    break;
            }

            return error;
        }

        #region Validation Methods

        private string ValidateUsers()
        {
            foreach (var user in Users)
            {
                if (!user.Validate())
                {
                    this.ValidationError.AddError(user.ValidationError.ErrorList);
                }
            }

            return null;
        }

        #endregion
        #endregion
    }
}
