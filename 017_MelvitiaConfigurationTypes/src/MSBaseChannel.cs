using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Melvitia.Configuration.Types
{
    /// <summary>
    /// Trida obsahuje data tykajici se nastaveni kanalu loggeru.
    /// </summary>
    [Serializable]
    public abstract class MSBaseChannel : OnConfigurationModelBase, IChannel, IDataErrorInfo, IConfigurationValidation
    {
        #region Data
        private const string C_NUMBER = "Number";
        private const string C_DECIMALS = "Decimals";
        private const string C_RECORDING = "Recording";
        private const string C_USER_CALIBRATION = "UserCalibration";
        private const string C_RECALCULATION = "Recalculation";

        /// <summary>
        /// Physical units
        /// </summary>
        public abstract string PhysicalUnit { get; set; }

        /// <summary>
        /// Cislo kanalu
        /// </summary>
        public byte Number
        {
            get { return byteMembers[C_NUMBER]; }
            set { Setter(C_NUMBER, value); }
        }
        /// <summary>
        /// Index, který určuje počet desetinných míst pro danou veličinu a jeho aktuální hodnotu.
        /// </summary>
        public byte Decimals
        {
            get { return byteMembers[C_DECIMALS]; }
            set { Setter(C_DECIMALS, value); }
        }
        /// <summary>
        /// Index, určuje, zda se bude hodnota tohoto kanálu zapisovat do paměti
        /// </summary>
        public bool Recording
        {
            get { return boolMembers[C_RECORDING]; }
            set { Setter(C_RECORDING, value); }
        }
        /// <summary>
        /// Uživatelská kalibrace.
        /// </summary>
        public UserCalibration UserCalibration { get; set; }
        /// <summary>
        /// Přepočet.
        /// </summary>
        public Recalculation Recalculation { get; set; }

        private void Initialize()
        {
            // Number defaults to 0 until the numbered constructor sets it. Decimals defaults to 1
            // and recording is on.
            byteMembers.Add(C_NUMBER, 0);
            byteMembers.Add(C_DECIMALS, 1);
            boolMembers.Add(C_RECORDING, true);

            // Nested objects share this channel's parent configuration. Recalculation's channel
            // check uses the parent to find this channel.
            this.UserCalibration = new UserCalibration(parentConfiguration);
            this.Recalculation = new Recalculation(parentConfiguration);

            this.ValidationError = new ValidationError();
        }
        #endregion

        /// <summary>
        /// konstruktor
        /// </summary>
        public MSBaseChannel(Configuration parentConfiguration) : base(parentConfiguration)
        {
            Initialize();
        }

        /// <summary>
        /// konstruktor bez rozliseni typu kanalu
        /// </summary>
        /// <param name="aNumber">cislo kanalu</param>
        public MSBaseChannel(byte aNumber, Configuration parentConfiguration)
            : base(parentConfiguration)
        {
            // Initialize must run first, because the Number setter needs the key it adds.
            Initialize();
            Number = aNumber;
        }

        #region IDataErrorInfo implementation
        [XmlIgnore]
        public virtual string Error
        {
            get
            {
                return null;
            }
        }

        [XmlIgnore]
        public virtual string this[string propertyName]
        {
            get
            {
                return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }
        #endregion

        #region ValidationRules
        [XmlIgnore]
        public ValidationError ValidationError
        {
            get;
            set;
        }

        /// <summary>
        /// Only the nested objects are checked here. Number and Decimals have cases but are not
        /// listed, and their checks return null.
        /// </summary>
        private readonly string[] validatedProperties = new string[]
        {
            C_USER_CALIBRATION,
            C_RECALCULATION,
        };

        /// <summary>
        /// Like the other classes, this clears ErrorList first, so errors from an earlier
        /// run do not stay.
        /// </summary>
        public virtual bool Validate()
        {
            this.ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(this.validatedProperties, GetValidationError, ValidationError);
        }

        public virtual string GetValidationError(string aPropertyName, ValidationType aValidationType)
        {
            string error = null;

            switch (aPropertyName)
            {
                case C_NUMBER:
                    {
                        // Nested validation runs only as a whole-class check and never from a UI
                        // binding lookup.
                        if (aValidationType != ValidationType.globalClassValidation) break;
                        error = ValidateNumber();
                        break;
                    }
                case C_DECIMALS:
                    {
                        if (aValidationType != ValidationType.globalClassValidation) break;
                        error = ValidateDecimals();
                        break;
                    }
                case C_USER_CALIBRATION:
                    {
                        if (aValidationType != ValidationType.globalClassValidation) break;
                        error = ValidateUserCalibration();
                        break;
                    }
                case C_RECALCULATION:
                    {
                        if (aValidationType == ValidationType.globalClassValidation)
						{
							error = ValidateRecalculation();
						}
                        break;
                    }
            }

            return error;
        }

        /// <summary>
        /// validace cisla kanalu
        /// </summary>
        private string ValidateNumber()
        {
            return null;
        }

        /// <summary>
        /// validace property 'Decimals' z channelu
        /// </summary>
        private string ValidateDecimals()
        {
            return null;
        }


        /// <summary>
        /// Nested errors are merged without a prefix. Returning null keeps IsValid from adding a
        /// second entry under "UserCalibration".
        /// </summary>
        private string ValidateUserCalibration()
        {
            if (!this.UserCalibration.Validate())
            {
                this.ValidationError.AddError(this.UserCalibration.ValidationError.ErrorList);
            }
            return null;
        }

        private string ValidateRecalculation()
        {
            if (!this.Recalculation.Validate())
            {
                this.ValidationError.AddError(this.Recalculation.ValidationError.ErrorList);
            }
            return null;
        }
        #endregion
    }
}
