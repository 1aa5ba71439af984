using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Represents a configuration Channel.
    /// </summary>
    [Serializable]
  public abstract class Channel : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
  {
    #region Public Properties
    /// <summary>
    /// Gets or sets the object's Number.
    /// </summary>
    public byte Number {
      get { return byteMembers[NUMBER]; }
      set { Setter(NUMBER, value); }
    }

    /// <summary>
    /// Gets or sets the object's Decimals.
    /// </summary>
    public byte Decimals {
      get { return byteMembers[DECIMALS]; }
      set { Setter(DECIMALS, value); }
    }

    /// <summary>
    /// Gets or sets the Enabled value that secifies if the following parameters are being recorded.
    /// </summary>
    public bool Recording {
      get { return boolMembers[RECORDING]; }
      set { Setter(RECORDING, value); }
    }
    #endregion

    #region Private Constants

    // public member variable names
    private const string NUMBER = "Number";
    private const string DECIMALS = "Decimals";
    private const string RECORDING = "Recording";

    #endregion
    #region Initialization

            private void Initialize()
            {
                this.byteMembers.Add(NUMBER, 0);
                this.byteMembers.Add(DECIMALS, 0);
                this.boolMembers.Add(RECORDING, true);
                this.ValidationError = new ValidationError();
            }

            #endregion

            private readonly string[] validatedProperties = new string[0];

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="parentConfiguration"></param>
            public Channel(Configuration parentConfiguration)
                : base(parentConfiguration)
            {
                this.Initialize();
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="aNumber">The Channel Number you are working with.</param>
            /// <param name="parentConfiguration"></param>
            public Channel(byte aNumber, Configuration parentConfiguration) : base(parentConfiguration)
            {
                this.Initialize();
                this.Number = aNumber;
            }

    #region Validation

            /// <summary>
            /// Gets an error message indicating what is wrong with this OnConfigurationModelBase. We may not use this.
            /// </summary>
            [XmlIgnore]
            public virtual string Error => null;

            /// <summary>
            /// Validates the property passed into the function.
            /// </summary>
            /// <param name="propertyName"></param>
            /// <returns>The error string.</returns>
            [XmlIgnore]
            public virtual string this[string propertyName] => this.GetValidationError(propertyName, ValidationType.userInterfaceValidation);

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
                    case NUMBER:
                        if (aValidationType == ValidationType.globalClassValidation)
                            error = ValidateNumber();
                        break;

                    case DECIMALS:
                        if (aValidationType == ValidationType.globalClassValidation)
                            error = ValidateDecimal();
                        break;
                }

                return error;
            }

            #region Validation Methods

            private string ValidateNumber()
            {
                return null;
            }

            private string ValidateDecimal()
            {
                return null;
            }

            #endregion
            #endregion
  }
}
