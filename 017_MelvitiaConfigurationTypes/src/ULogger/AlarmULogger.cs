using Melvitia.Configuration.Types.Resources;
using Melvitia.Types;
using System.ComponentModel;
using Melvitia.Configuration.Types.Multilogger;

namespace Melvitia.Configuration.Types.ULogger
{
    /// <summary>
    /// One limit alarm of a channel. IDataErrorInfo lets the editing screen ask for an error per
    /// property, and Validate runs the same checks for the whole object.
    /// </summary>
    public class AlarmULogger : OnConfigurationModelBase, IDataErrorInfo, IConfigurationValidation
    {
        public bool Enabled
        {
            get { return boolMembers["Enabled"]; }
            set { Setter("Enabled", value); }
        }

        public AlarmDirectionEnum Direction
        {
            get { return (AlarmDirectionEnum)byteMembers["Direction"]; }
            set { this.Setter("Direction", (byte)value); }
        }

        public bool ActivateAcoustic
        {
            get { return boolMembers["ActivateAcoustic"]; }
            set { Setter("ActivateAcoustic", value); }
        }

        public bool ActivateLED
        {
            get { return boolMembers["ActivateLED"]; }
            set { Setter("ActivateLED", value); }
        }

        public bool ActivateSignalOUT
        {
            get { return boolMembers["ActivateSignalOUT"]; }
            set { Setter("ActivateSignalOUT", value); }
        }

        public bool MeasurementErrorAsLimitExceeding
        {
            get { return boolMembers["MeasurementErrorAsLimitExceeding"]; }
            set { Setter("MeasurementErrorAsLimitExceeding", value); }
        }

        public int Delay
        {
            get { return intMembers["Delay"]; }
            set { Setter("Delay", value); }
        }

        public float Limit
        {
            get { return floatMembers["Limit"]; }
            set { Setter("Limit", value); }
        }

        public float Hysteresis
        {
            get { return floatMembers["Hysteresis"]; }
            set { Setter("Hysteresis", value); }
        }

        public MsgSending AlarmSMSSending {get; set;}

        private void InitializeMembers()
        {
            boolMembers.Add("Enabled", false);
            byteMembers.Add("Direction", (byte)AlarmDirectionEnum.direction2);
            boolMembers.Add("ActivateAcoustic", false);
            boolMembers.Add("ActivateLED", false);
            boolMembers.Add("ActivateSignalOUT", false);
            boolMembers.Add("MeasurementErrorAsLimitExceeding",true);
            intMembers.Add("Delay", 0);
            floatMembers.Add("Limit", 0.0f);
            floatMembers.Add("Hysteresis", 0.0f);
            AlarmSMSSending = new MsgSending(parentConfiguration);
            ValidationError = new ValidationError();
        }

        /// <summary>
        /// Limit is in this list but has no case in GetValidationError, so it always passes.
        /// </summary>
        private readonly string [] validatedProperties = new string[]{"Delay", "Limit","Hysteresis"};

        public AlarmULogger(Configuration aParentConfiguration):base(aParentConfiguration)
        {
            InitializeMembers();
        }

        public string this[string propertyName]
        {
            get
            {
                // The indexer always uses user-interface validation; the validation type does not
                // change the result in this class.
                return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        public string Error
        {
            // Errors are reported per property only, so the object-level Error is always null.
            get { return null; }
        }

        public ValidationError ValidationError { get; set; }

        public string GetValidationError(string aPropertyName, ValidationType aType)
        {
            string localError = null;

            switch (aPropertyName)
            {
                case "Delay":
                    localError = ValidateDelay();
                    break;
                case "Hysteresis":
                    localError = ValidateHysteresis();
                    break;
                default:
                    break;
            }
            return localError;
        }

        public bool Validate()
        {
            // The error list is cleared first so errors from an earlier run do not pile up.
            ValidationError.ErrorList.Clear();
            return ConfigurationValidation.IsValid(validatedProperties, new ValidationProcedure(GetValidationError), ValidationError);
        }

        private string ValidateDelay()
        {
            // Zero is allowed; only negative delays are rejected.
            if (Delay < 0)
            {
                return StrLocal.ExcAlarmDelay;
            }
            return null;
        }

        private string ValidateHysteresis()
        {
            // A hysteresis of zero is valid; only negative values are reported.
            if (Hysteresis < 0)
            {
                return StrLocal.ExcAlarmHysteresis;
            }
            return null;
        }
    }
}
