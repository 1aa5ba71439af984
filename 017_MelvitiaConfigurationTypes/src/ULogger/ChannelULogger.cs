using System;
using Melvitia.Types;
using System.Text.RegularExpressions;
using Melvitia.Configuration.Types.Resources;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// Settings of one input channel, with two limit alarms and service adjustment. String lengths
    /// here are limits checked before the settings are accepted.
    /// </summary>
    public class ChannelULogger : MSBaseChannel
    {
        private byte[] computedSource;

        private const int STRING_PROPERTY_LEN_DESCRIPTION = 16;
        private const int STRING_PROPERTY_LEN_PHYSICAL_UNIT = 8;
        private const int STRING_PROPERTY_LEN_BINAR_DESCRIPTION = 16;

        public string Description
        {
            get { return stringMembers["Description"]; }
            set { Setter("Description", value); }
        }

        public override string PhysicalUnit
        {
            get { return stringMembers["PhysicalUnit"]; }
            set { Setter("PhysicalUnit", value); }
        }

        public bool Measuring
        {
            get { return boolMembers["Measuring"]; }
            set { Setter("Measuring", value); }
        }

        public bool CounterOverflowErrorEnabled
        {
            get { return boolMembers["CounterOverflowErrorEnabled"]; }
            set { Setter("CounterOverflowErrorEnabled", value); }
        }

        public BinaryInputTypeEnum BinaryInputType
        {
            get { return (BinaryInputTypeEnum)byteMembers["BinaryInputType"]; }
            set { this.Setter("BinaryInputType", (byte)value); }
        }

        public string BinarDescriptionOn
        {
            get { return stringMembers["BinarDescriptionOn"]; }
            set { Setter("BinarDescriptionOn", value); }
        }

        public string BinarDescriptionOff
        {
            get { return stringMembers["BinarDescriptionOff"]; }
            set { Setter("BinarDescriptionOff", value); }
        }

        public ChannelTypeEnum Type
        {
            get { return (ChannelTypeEnum)byteMembers["Type"]; }
            set { this.Setter("Type", (byte)value); }
        }

        public int InputNumber
        {
            get { return intMembers["InputNumber"]; }
            set { Setter("InputNumber", value); }
        }

        public ChannelScreenLine ScreenLine
        {
            get { return (ChannelScreenLine)byteMembers["ScreenLine"]; }
            set { Setter("ScreenLine", (byte)value); }
        }

        public bool DecimalsAndPhysicalUnitAvailable
        {
            get { return boolMembers["DecimalsAndPhysicalUnitAvailable"]; }
            set { Setter("DecimalsAndPhysicalUnitAvailable", value); }
        }

        public bool UserCalibrationAvailable
        {
            get { return boolMembers["UserCalibrationAvailable"]; }
            set { Setter("UserCalibrationAvailable", value); }
        }

        public byte[] ComputedSource
        {
            get { return computedSource; }
            set { computedSource = value; }
        }

        public bool CableCorrectionEnabled
        {
            get { return boolMembers["CableCorrectionEnabled"]; }
            set { this.Setter("CableCorrectionEnabled", value); }
        }

        public CableCorrectionModeEnum CableCorrectionMode
        {
            get { return (CableCorrectionModeEnum)byteMembers["CableCorrectionMode"]; }
            set { Setter("CableCorrectionMode", (byte)value); }
        }

        public CableCorrectionProbeEnum CableCorrectionProbe
        {
            get { return (CableCorrectionProbeEnum)byteMembers["CableCorrectionProbe"]; }
            set { Setter("CableCorrectionProbe", (byte)value); }
        }

        public float CableResistance
        {
            get { return floatMembers["CableResistance"]; }
            set { Setter("CableResistance", value); }
        }

        public byte CableLength
        {
            get { return byteMembers["CableLength"]; }
            set { Setter("CableLength", value); }
        }

        public float CableCrossSection
        {
            get { return floatMembers["CableCrossSection"];  }
            set { Setter("CableCrossSection", value); }
        }

        public AlarmULogger[] Alarms {get; set;}

        public BinarSymbolEnum BinarSymbol
        {
            get { return (BinarSymbolEnum)byteMembers["BinarSymbol"]; }
            set { Setter("BinarSymbol", (byte)value); }
        }

        public ServiceSettingOnChannel ServiceAdjustment { get; set; }

        public byte ThermocoupleType
        {
            get { return byteMembers["ThermocoupleType"]; }
            set { Setter("ThermocoupleType", value); }
        }

        public bool IsBinar
        {
            // Flood sensors count as binary inputs as well as having their own IsfloodSensor
            // check.
            get { return Type == ChannelTypeEnum.binar1 || Type == ChannelTypeEnum.binar2 || Type == ChannelTypeEnum.binar3 || Type == ChannelTypeEnum.binar4 || Type == ChannelTypeEnum.floodSensorBottom || Type == ChannelTypeEnum.floodSensorUpper; }
        }

        public bool IsCounter
        {
            get
            {
                return Type == ChannelTypeEnum.absCounterInput1 || Type == ChannelTypeEnum.absCounterInput2 || Type == ChannelTypeEnum.absCounterInput3 || Type == ChannelTypeEnum.absCounterInput4
                    || Type == ChannelTypeEnum.relativeCounterInput1 || Type == ChannelTypeEnum.relativeCounterInput2 || Type == ChannelTypeEnum.relativeCounterInput3 || Type == ChannelTypeEnum.relativeCounterInput4;
            }
        }

        public bool IsfloodSensor
        {
            get { return Type == ChannelTypeEnum.floodSensorBottom || Type == ChannelTypeEnum.floodSensorUpper; }
        }

        private void InitializeMembers()
        {
            // Number is read here before the second constructor assigns aNumber, so the default
            // description uses whatever Number the base constructor left.
            stringMembers.Add("Description", "Ch" + Number);
            stringMembers.Add("PhysicalUnit", "");
            boolMembers.Add("Measuring", true);
            boolMembers.Add("CounterOverflowErrorEnabled", false);
            stringMembers.Add("BinarDescriptionOn", "ON");
            stringMembers.Add("BinarDescriptionOff", "OFF");
            byteMembers.Add("Type", (byte)ChannelTypeEnum.voltage);
            intMembers.Add("InputNumber", 0);
            boolMembers.Add("DecimalsAndPhysicalUnitAvailable", true);
            boolMembers.Add("UserCalibrationAvailable", true);
            byteMembers.Add("BinaryInputType", (byte)BinaryInputTypeEnum.signalWhenClosed);
            byteMembers.Add("BinarSymbol", (byte)BinarSymbolEnum.narrow);
            boolMembers.Add("CableCorrectionEnabled", false);
            byteMembers.Add("CableCorrectionMode", (byte)CableCorrectionModeEnum.emperatureProbe);
            floatMembers.Add("CableResistance", 0.1f);
            byteMembers.Add("CableLength", (byte)1);
            byteMembers.Add("ThermocoupleType",(byte)ThermocoupleTypeEnum.TypeT);
            floatMembers.Add("CableCrossSection", 0.34f);
            byteMembers.Add("CableCorrectionProbe",(byte)CableCorrectionProbeEnum.PT1000);
            // Each channel always starts with exactly two alarms; ValidateAlarms numbers them 1
            // and 2 in error text.
            Alarms = new AlarmULogger[2];
            this.Alarms[0] = new AlarmULogger(parentConfiguration);
            this.Alarms[1] = new AlarmULogger(parentConfiguration);
            // ComputedSource is a two-byte buffer outside the member dictionaries, so changing it
            // raises no property change.
            computedSource = new byte[2];
            ServiceAdjustment = new ServiceSettingOnChannel(parentConfiguration);
        }

        private readonly string [] validatedProperties = new string[]{"Description", "PhysicalUnit","BinarDescriptionOn","BinarDescriptionOff", "Alarms"};

        public ChannelULogger(Configuration aParentConfiguration) : base(aParentConfiguration)
        {
            InitializeMembers();
        }

        public ChannelULogger(byte aNumber, Configuration aParentConfiguration) : base(aNumber, aParentConfiguration)
        {
            InitializeMembers();
            // Set after InitializeMembers, so it overrides any Number the base left, but the
            // description keeps the earlier value.
            Number = aNumber;
        }

        public override bool Validate()
        {
            ValidationError.ErrorList.Clear();
            // Short-circuit: if base validation fails, this class's properties are not checked in
            // that call.
            return base.Validate() && ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }

        public override string GetValidationError (string aPropertyName, ValidationType aValidationType)
        {
            string localError = null;

            switch (aPropertyName)
            {
                case "Description":
                    localError = ConfigurationValidation.ValidateString(Description, STRING_PROPERTY_LEN_DESCRIPTION, DevType.ULogger);
                    break;
                case "PhysicalUnit":
                    localError = ValidatePhysicalUnit();
                    break;
                case "BinarDescriptionOn":
                    localError = ConfigurationValidation.ValidateString(BinarDescriptionOn, STRING_PROPERTY_LEN_BINAR_DESCRIPTION, DevType.ULogger);
                    break;
                case "BinarDescriptionOff":
                    localError = ConfigurationValidation.ValidateString(BinarDescriptionOff, STRING_PROPERTY_LEN_BINAR_DESCRIPTION, DevType.ULogger);
                    break;
                case "Alarms":
                    // Alarms are checked only in whole-class validation, not when the editing
                    // screen asks about one property.
                    if (aValidationType == ValidationType.globalClassValidation)
                    {
                        localError = ValidateAlarms();
                    }
                    break;
                default:
                    break;
            }
            if (string.IsNullOrEmpty(localError))
            {
                // The base class is consulted only when this class found no error, so one message
                // is returned per property.
                localError = base.GetValidationError(aPropertyName, aValidationType);
            }
            else
            {
                // The channel number is appended so a message from a list of channels shows which
                // channel it refers to, for example " (Channel 3)".
                localError = localError + string.Format(" (Channel {0})", Number);
            }
            return localError;
        }

        private string ValidateAlarms()
        {
            string error = "";
            int alarmIndex = 1;
            foreach (AlarmULogger alarm in Alarms)
            {
                if (!alarm.Validate())
                {
                    // The alarm's detailed errors are copied into this channel's list so the whole
                    // configuration shows them.
                    ValidationError.AddError(alarm.ValidationError.ErrorList);
                    // Failing alarms are joined with no separator, e.g. "alarm 1 erroralarm 2
                    // error"; an empty string means all alarms passed.
                    error = error + string.Format("alarm {0} error", alarmIndex);
                }
                alarmIndex++;
            }
            return error;
        }

        //validate PhysicalUnit
        private string ValidatePhysicalUnit()
        {
            // The limit is one less than the constant: with 8, units of up to 7 characters pass.
            if (PhysicalUnit.Length > STRING_PROPERTY_LEN_PHYSICAL_UNIT - 1)
            {
                return string.Format(StrLocal.ExcMessage3, (STRING_PROPERTY_LEN_PHYSICAL_UNIT - 1));
            }
            // Only letters, digits, space and the listed symbols are allowed; an empty unit
            // matches.
            if (!System.Text.RegularExpressions.Regex.IsMatch(PhysicalUnit, "^([a-zA-Z0-9 \\-_:;°%!=+()\\/])*$"))
            {
                return StrLocal.ExcMessage4;
            }
            return null;
        }
    }
}
