using System.ComponentModel;
using Melvitia.Types;
using System;
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.Types.SgxSensor
{
    /// <summary>
    /// SGX sensor channel configuration class.
    /// </summary>
    public class ChannelSgxSensor : ModelBase, IChannel, IConfigurationValidation, IDataErrorInfo
    {
        private int dataFormat;
        /// <summary>
        /// Format of channel values.
        /// </summary>
        public int DataFormat
        {
            get { return dataFormat; }
            set { if (dataFormat == value) return; dataFormat = value; OnPropertyChanged("DataFormat"); }
        }

        private byte number;
        public byte Number
        {
            get { return number; }
            set { if (number == value) return; number = value; OnPropertyChanged("Number"); }
        }

        /// <summary>
        /// Post treatment – number of decimal positions, the refresh time is 0.5s.
        /// </summary>
        public byte Decimals { get; set; }

        private bool recording;
        /// <summary>
        /// Kanal moze byt aj neprihorajuci == treba aby bol viditelny identifikator
        /// </summary>
        public bool Recording
        {
            get { return recording; }
            set { if (recording == value) return; recording = value; OnPropertyChanged("Recording"); }
        }

        /// <summary>
        /// Type of channel (see SgxSensorChannelTypeEnum enumeration class).
        /// </summary>
        public SgxSensorChannelTypeEnum Type { get; set; }

        /// <summary>
        /// Popis canálu
        /// </summary>
        public string Description
        {
            get
            {
                string vDescription = string.Empty;

                switch (Type)
                {
                    // Every type not listed, including none and all temperature types, is
                    // described as temperature and returns at once.
                    default:
                        return Resources.StrLocal.TemperatureStr;
                    case SgxSensorChannelTypeEnum.humidityRHExtDigi:
                    case SgxSensorChannelTypeEnum.humidityRHInt:
                        vDescription = Resources.StrLocal.RelativeHumidityStr;
                        break;
                    case SgxSensorChannelTypeEnum.dewpoint:
                        vDescription = Resources.StrLocal.DewPointStr;
                        break;
                    case SgxSensorChannelTypeEnum.binar:
                        vDescription = Resources.StrLocal.BinaryInputStr;
                        break;
                    case SgxSensorChannelTypeEnum.co2Int:
                    case SgxSensorChannelTypeEnum.co2Ext:
                        vDescription = Resources.StrLocal.CO2Str;
                        break;
                    case SgxSensorChannelTypeEnum.pressure:
                        vDescription = Resources.StrLocal.PressureStr;
                        break;
                    case SgxSensorChannelTypeEnum.msgCount:
                        vDescription = "Message count";
                        break;
                    case SgxSensorChannelTypeEnum.msgNo:
                        vDescription = "Message number";
                        break;
                    case SgxSensorChannelTypeEnum.voltage:
                        vDescription = Resources.StrLocal.VoltageStr;
                        break;
                    case SgxSensorChannelTypeEnum.thermocouple:
                        // ThermocoupleType may be null, which leaves only the label and a trailing
                        // space.
                        vDescription = Resources.StrLocal.ThermocoupleStr + " " + ThermocoupleType;
                        break;
                    case SgxSensorChannelTypeEnum.counterAbs:
                        vDescription = Resources.StrLocal.CounterAbs;
                        break;
                    case SgxSensorChannelTypeEnum.counterRel:
                        vDescription = Resources.StrLocal.CounterRel;
                        break;
                    case SgxSensorChannelTypeEnum.counterRelMax:
                        vDescription = Resources.StrLocal.CounterRelMax;
                        break;
                }

                return vDescription;
            }
        }

        /// <summary>
        /// Fyzikalna jednotka
        /// </summary>
        public string PhysicalUnit
        {
            get
            {
                return SgxSensorChannelHelper.GetChannelUnit( Type );
            }
            // The setter is empty on purpose in effect: the unit always follows Type, so a value
            // written here is dropped.
            set { }
        }

        /// <summary>
        /// Type of thermocouple
        /// </summary>
        public string ThermocoupleType { get; set; }



        #region Probe Correction
        /// <summary>
        /// Probe Correction enabled
        /// </summary>
	    public bool CableCorrectionEnabled { get; set; }

        private float cableResistance;
        /// <summary>
        /// Cable resistance correction of probe
        /// </summary> 
        public float CableResistance
        {
            get { return cableResistance; }
            set { if (cableResistance == value) return; cableResistance = value; OnPropertyChanged("CableResistance"); }
        }

        private byte cableLength;
        /// <summary>
        /// Délka kabelů snímače CableLength (m) Toto se zadává pokud jsou u teploměru použity prodlužovací kabely.
        /// (lbc verze použita kabeláž dlouha 20m a spojovací box)
        /// </summary>
        public byte CableLength
        {
            get { return cableLength; }
            set { if (cableLength == value) return; cableLength = value; OnPropertyChanged("CableLength"); }
        }

        private float cableCross;
        /// <summary>
        /// Průřez kabelů snímače CableCross. (mm2)
        /// V případě, že je použit je použit spojovací box pro ClassA sondy a kabel o průřezu 0.85 mm2, pak je tat hodnota +-1.6.
        /// </summary>
        public float CableCross
        {
            get { return cableCross; }
            set { if (cableCross == value) return; cableCross = value; OnPropertyChanged("CableCross"); }
        }

        private CableCorrectionModeEnum cableCorrectionMode;
        /// <summary>
        /// Correction on Cable resistance or properties
        /// </summary>
        public CableCorrectionModeEnum CableCorrectionMode
        {
            get { return cableCorrectionMode; }
            set { if (cableCorrectionMode == value) return; cableCorrectionMode = value; OnPropertyChanged("CableCorrectionMode"); }
        }

        private CableCorrectionProbeEnum cableCorrectionProbeID;
        /// <summary>
        /// Specification of type of temperature sensors.
        /// </summary>  
        public CableCorrectionProbeEnum CableCorrectionProbeID
        {
            get { return cableCorrectionProbeID; }
            set { if (cableCorrectionProbeID == value) return; cableCorrectionProbeID = value; OnPropertyChanged("CableCorrectionProbeID"); }
        }

        #endregion Probe Correction

        #region BinaryInput
        private BinaryInputTypeEnum binInputType;
        /// <summary>
        /// Binar input type
        /// </summary>
        public BinaryInputTypeEnum BinaryInputType
        {
            get { return binInputType; }
            set { if (binInputType == value) return; binInputType = value; OnPropertyChanged("BinaryInputType"); }            
        }

        private byte binStateHi;
        /// <summary>
        /// Text pre HI pre Binar state  (Int8U) – 15 char.
        /// Hodnota hradla pre 1 stav.
        /// </summary>
        public byte BinarStateHi
        {
            get { return binStateHi; }
            set
            {
                if (binStateHi == value) return;
                binStateHi = value;
                OnPropertyChanged("BinarStateHi");
            }
        }

        private byte binStateLo;
        /// <summary>
        /// Text pre LO pre Binar state   (Int8U) – 15 char.
        /// Hodnota hradla pre 0 stav.
        /// </summary>
        public byte BinarStateLo
        {
            get { return binStateLo; }
            set
            {
                if (binStateLo == value) return;
                binStateLo = value;
                OnPropertyChanged("BinarStateLo");
            }
        }
        #region SuppressStatistics
        bool suppressInputChangesSending;                 
        /// <summary>
        /// Disabled sending of inputs changes.
        /// Vypreasdenie vstupov ( odosielanie iba pri alerme!)
        /// </summary>
        public bool SuppressInputChangesSending
        {
            get { return suppressInputChangesSending; }
            set { if (suppressInputChangesSending == value) return; suppressInputChangesSending = value; OnPropertyChanged("SuppressInputChangesSending"); }
        }

        #endregion

        /// <summary>
        /// Alarms of the channel
        /// </summary>
        public AlarmSgxSensor[] Alarms { get; set; }

        /// <summary>
        /// Kanál je binárny vstup
        /// </summary>
        public bool IsBinar
        {
            get { return this.Type.Equals(SgxSensorChannelTypeEnum.binar); }
        }
        #endregion BinaryInput

        /// <summary>
        /// Channel adjustment.
        /// </summary>
        public ServiceSettingOnChannel ServiceAdjustment { get; set; }

        #region IConfigurationValidation Members

        /// <summary>
        /// Only the property names listed here are checked by Validate.
        /// </summary>
        private readonly string[] validatedProperties = new string[]
        {
            "CableResistance"
        };
      
        /// <summary>
        /// WPF binding reads this indexer to show UI validation errors for each property.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        public string Error
        {
            get { return null; }
        }
        #endregion

        private void InitializeMembers()
        {
            this.suppressInputChangesSending = false;
            this.cableCorrectionMode = CableCorrectionModeEnum.resistance;
            this.cableResistance = 0;
            this.cableLength = 0;
            // Default wire cross-section is 0.34 mm2.
            this.cableCross = 0.34f;
            this.cableCorrectionProbeID = CableCorrectionProbeEnum.probe2061;
            // Each channel gets its own adjustment object; the null argument is passed as it
            // stands.
            this.ServiceAdjustment = new ServiceSettingOnChannel ( null );
        }

        /// <summary>
        /// New instance of the SgxSensorChannel class.
        /// </summary>
        public ChannelSgxSensor()
        {            
            InitializeMembers();
            // Both alarm slots start as null and must be filled before use.
            Alarms = new AlarmSgxSensor[2];

            this.ValidationError = new ValidationError();
        }

        #region IConfigurationValidation Members

        /// <summary>
        /// Validation error object
        /// </summary>
        public ValidationError ValidationError { get; set; }

        public string GetValidationError(string aPropertyName, ValidationType aType)
        {
            string vRet = null;

            if (aPropertyName == "CableResistance") { return ValidateCableResistance(); }

            return vRet;
        }

        /// <summary>
        /// Validates a current object.
        /// </summary>
        /// <returns>True if validation succeeds.</returns>
        public bool Validate()
        {
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, this.ValidationError);
        }
        
        #endregion

        #region CableResistance

        private string ValidateCableResistance()
        {
            // The strict bounds allow -12.7..12.7; values such as 12.75 pass this test but fail
            // the format check below.
            if ((this.CableResistance > -12.8) && (this.CableResistance < 12.8))
            {
                // The unescaped dot matches any character, so a decimal comma also passes.
                System.Text.RegularExpressions.Regex vRegex = new System.Text.RegularExpressions.Regex( "^-?\\d{1,2}(.\\d)?$" );
                // ToString uses the current culture, and float formatting can yield long digit
                // strings such as 0.1 shown as more digits in some cases, which the regex then
                // rejects.
                if( vRegex.IsMatch( CableResistance.ToString() ) )
                    return null;


                return "Invalid input format (allowed only numbers in range +-12.7 max. with one decimal).";
            }
            return "Invalid cable resistance (range?)";
        }

        #endregion
    }
}
