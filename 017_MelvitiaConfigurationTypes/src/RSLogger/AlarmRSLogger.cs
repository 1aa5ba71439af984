
namespace Melvitia.Configuration.Types.RSLogger
{
    public class AlarmRSLogger : ModelBase
    {
        /// <summary>
        /// These names are passed to OnPropertyChanged and listed in validatedProperties, so they
        /// must match the property names exactly or bindings and validation miss them.
        /// </summary>
        private const string ENABLED = "Enabled";
        private const string LIMIT_BOTTOM = "LimitBottom";
        private const string LIMIT_UPPER = "LimitUpper";

        private bool enabled;
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                // Skipping equal values avoids raising PropertyChanged when nothing changed.
                if (enabled == value) return;

                enabled = value;
                OnPropertyChanged(ENABLED);
            }
        }

        private double limitBottom;
        public double LimitBottom
        {
            get { return limitBottom; }
            set
            {
                if (limitBottom == value) return;

                limitBottom = value;
                OnPropertyChanged(LIMIT_BOTTOM);
            }
        }

        private double limitUpper;
        public double LimitUpper
        {
            get { return limitUpper; }
            set
            {
                if (limitUpper == value) return;

                limitUpper = value;
                OnPropertyChanged(LIMIT_UPPER);
            }
        }
        private readonly string[] validatedProperties = { LIMIT_BOTTOM, LIMIT_UPPER };

        public AlarmRSLogger()
        {
            enabled = false;
            limitBottom = 0;
            // A new alarm starts disabled with limits 0 to 100.
            limitUpper = 100;
            ValidationError = new ValidationError();
        }

        public ValidationError ValidationError { get; set; }

        public bool Validate()
        {
            // The error list is cleared first so errors from an earlier run do not pile up.
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        /// <summary>
        /// Always returns null, so Validate reports the alarm as valid whatever the limits are.
        /// </summary>
        public string GetValidationError(string aProperty, ValidationType aType)
        {
            return null;
        }
    }
}
