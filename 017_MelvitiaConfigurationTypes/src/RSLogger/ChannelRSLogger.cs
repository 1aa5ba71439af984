using System;
using System.ComponentModel;
using System.Linq;
using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;

namespace Melvitia.Configuration.Types.RSLogger
{
    /// <summary>
    /// One logger channel: input type, labels, unit, decimals, recording flag, alarm and
    /// calibration data, checked by Validate and per property through IDataErrorInfo.
    /// </summary>
    public class ChannelRSLogger : ModelBase, IChannel, IConfigurationValidation, IDataErrorInfo
    {
        private const string NUMBER = "Number";
        private const string DECIMALS = "Decimals";
        private const string RECORDING = "Recording";
        /// <summary>
        /// Public, unlike the other names, so code outside this class can match PropertyChanged for
        /// InputType.
        /// </summary>
        public const string INPUT_TYPE = "InputType";
        private const string CHANNEL_DESCRIPTION = "Description";
        private const string PHYSICAL_UNIT = "PhysicalUnit";
        private const string CAN_SWITCHED_OFF = "CanSwitchedOff";
        private const string EXTERNAL_PROBE = "ExternalProbe";
        private const string USER_CALIC_CONST_Q = "UserCalibConstQ";
        private const string CABLE_LEN_CORRECTION_VAL_Q = "CableLenCorrectionValueQ";
        private const string BINAR_STATE_ON_DESCRIPTION = "BinarStateOnDescription";
        private const string BINAR_STATE_OFF_DESCRIPTION = "BinarStateOffDescription";

        private byte number;
        public byte Number
        {
            get { return number; }
            set
            {
                if (number == value) return;

                number = value;
                OnPropertyChanged(NUMBER);
            }
        }

        private byte decimals;
        public byte Decimals
        {
            get { return decimals; }
            set
            {
                if (decimals == value) return;

                decimals = value;
                OnPropertyChanged(DECIMALS);
            }
        }

        private bool recording;
        public bool Recording
        {
            get { return recording; }
            set
            {
                if (recording == value) return;

                // The field is set before the partner is updated; without that the partner's call
                // back would change this channel again and the calls would never end.
                recording = value;

                // On rsLgF6 files the binary channels are kept in step: changing Recording on one
                // binary channel sets the same value on another binary channel with a different
                // Number.
                if (parentConfiguration != null && parentConfiguration.Kind == CMTFileKind.rsLgF6 && InputType.Equals(InputTypeEnum.binar))
                {
                    // FirstOrDefault finds at most one partner. The partner's setter sees its own
                    // Number, finds this channel and sets it back, but the equality check there
                    // returns at once because this field was already assigned above.
                    var channelRSLogger = parentConfiguration.Channels.FirstOrDefault((ChannelRSLogger o) => o.Number != Number && o.InputType.Equals(InputTypeEnum.binar));
                    if (channelRSLogger != null)
                        channelRSLogger.Recording = value;
                }

                OnPropertyChanged(RECORDING);

                // Recording affects remaining recording time, so the parent recalculates it on
                // every change.
                if (parentConfiguration != null)
                    parentConfiguration.CalculateApproximateRemainingRecordTime();
            }
        }

        ConfigurationRSLogger parentConfiguration = null;

        private InputTypeEnum inputType;
        public InputTypeEnum InputType
        {
            get { return inputType; }
            set
            {
                if (inputType == value) return;

                inputType = value;

                OnPropertyChanged(INPUT_TYPE);
            }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set
            {
                if (description == value) return;

                description = value;
                OnPropertyChanged(CHANNEL_DESCRIPTION);
            }
        }

        private string physicalUnit;
        public string PhysicalUnit
        {
            get { return physicalUnit; }
            set
            {
                if (physicalUnit == value) return;

                physicalUnit = value;
                OnPropertyChanged(PHYSICAL_UNIT);
            }
        }

        private bool canSwitchedOff;
        public bool CanSwitchedOff
        {
            get { return canSwitchedOff; }
            set
            {
                if (canSwitchedOff == value) return;

                canSwitchedOff = value;
                OnPropertyChanged(CAN_SWITCHED_OFF);
            }
        }

        private bool externalProbe;
        public bool ExternalProbe
        {
            get { return externalProbe; }
            set
            {
                if (externalProbe == value) return;

                externalProbe = value;
                OnPropertyChanged(EXTERNAL_PROBE);
            }
        }

        private string binarStateOnDescription;
        public string BinarStateOnDescription
        {
            get { return binarStateOnDescription; }
            set
            {
                if (binarStateOnDescription == value) return;

                binarStateOnDescription = value;
                OnPropertyChanged(BINAR_STATE_ON_DESCRIPTION);
            }
        }

        private string binarStateOffDescription;
        public string BinarStateOffDescription
        {
            get { return binarStateOffDescription; }
            set
            {
                if (binarStateOffDescription == value) return;

                binarStateOffDescription = value;
                OnPropertyChanged(BINAR_STATE_OFF_DESCRIPTION);
            }
        }

        public double Calibration_K { get; set; }

        public double Calibration_Q { get; set; }

        public double UserCalibration_K { get; set; }

        /// <summary>
        /// Has no field of its own; it returns the cable length correction Q value.
        /// </summary>
        public double UserCalibration_Q { get { return CableLenCorrectionValueQ; } }

        public AlarmRSLogger Alarm { get; set; }
        public UserCalibration UserCalibration { get; set; }
        public ServiceCalibration ServiceCalibration { get; set; }

        private double cableLenCorrectionValueQ;
        public double CableLenCorrectionValueQ
        {
            get { return cableLenCorrectionValueQ; }
            set
            {
                if (cableLenCorrectionValueQ == value) return;
                cableLenCorrectionValueQ = value;
                OnPropertyChanged(CABLE_LEN_CORRECTION_VAL_Q);
            }
        }

        public bool IsBinar { get { return inputType.Equals(InputTypeEnum.binar); } }

        public bool IsCounter
        {
            get
            {
                return inputType.Equals(InputTypeEnum.counter16bit) ||
                        inputType.Equals(InputTypeEnum.counter32bit);
            }
        }

        public bool HasTemperatureUnit
        {
            get
            {
                return inputType.Equals(InputTypeEnum.ni1000) ||
                        inputType.Equals(InputTypeEnum.pt1000) ||
                        inputType.Equals(InputTypeEnum.temperatureDifferenceCalculated) ||
                        inputType.Equals(InputTypeEnum.dewPointCalculated);
            }
        }

        /// <summary>
        /// The parent is kept only when the configuration is a ConfigurationRSLogger. Otherwise it
        /// stays null, which turns off binary pairing and recording time updates.
        /// </summary>
        public ChannelRSLogger(Configuration aConfiguration)
        {
            parentConfiguration = null;
            if (aConfiguration is ConfigurationRSLogger)
                parentConfiguration = (ConfigurationRSLogger)aConfiguration;

            inputType = InputTypeEnum.off;              // TypWejscia    
            description = "";               // OpisKanalu     
            // A new channel is off, with no labels, unit °C and one decimal place.
            physicalUnit = "°C";               // JednostkaFiz   
            canSwitchedOff = false;                // MoznaWylaczyc  
            externalProbe = false;
            decimals = 1;                // MiejscPoPrzec  
            Alarm = new AlarmRSLogger();                       // Alarm                                           
            UserCalibration = new UserCalibration(aConfiguration);
            cableLenCorrectionValueQ = 0;       // KalibracjaKablaStala_Q    
            BinarStateOnDescription = "";               // OznaczenieStanuWlaczonego    
            BinarStateOffDescription = "";               // OznaczenieStanuWylaczonego  
            ServiceCalibration = new ServiceCalibration();

            ValidationError = new ValidationError();
        }


        public string Error
        {
            get { return null; }
        }

        public string this[string propertyName]
        {
            // Called by WPF binding for each property; a null or empty string means the field is
            // valid.
            get { return GetValidationError(propertyName, ValidationType.userInterfaceValidation); }
        }

        public ValidationError ValidationError { get; set; }
        private readonly string[] validatedProperties = {CHANNEL_DESCRIPTION,
                                                         PHYSICAL_UNIT,
                                                         DECIMALS,
                                                         BINAR_STATE_ON_DESCRIPTION, 
                                                         BINAR_STATE_OFF_DESCRIPTION};

        public bool Validate()
        {
            ValidationError.ErrorList.Clear();
            // The alarm is checked first, and because && stops early, a failed alarm means the
            // channel's own properties are not checked.
            return Alarm.Validate() &&
                    ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        public string GetValidationError(string aProperty, ValidationType aType)
        {
            string error = null;

            switch (aProperty)
            {
                // Length limits: description 16, unit 4, binary state labels 8 each.
                case CHANNEL_DESCRIPTION: error = ConfigurationValidation.ValidateString(Description, 16, DevType.RSLogger); break;
                case PHYSICAL_UNIT: error = ConfigurationValidation.ValidateString(PhysicalUnit, 4, DevType.RSLogger); break;
                case DECIMALS: error = ValidateDecimals(); break;
                case BINAR_STATE_ON_DESCRIPTION: error = ConfigurationValidation.ValidateString(BinarStateOnDescription, 8, DevType.RSLogger); break;
                case BINAR_STATE_OFF_DESCRIPTION: error = ConfigurationValidation.ValidateString(BinarStateOffDescription, 8, DevType.RSLogger); break;
            }

            return error;
        }

        private string ValidateDecimals()
        {
            // Decimals is a byte, so this check is never true; only values above 3 are rejected,
            // which leaves 0 to 3.
            if (Decimals < 0) return StrLocal.ExcMessage31;
            if (Decimals > 3) return StrLocal.ExcMessage32;
            return null;
        }
    }
}
