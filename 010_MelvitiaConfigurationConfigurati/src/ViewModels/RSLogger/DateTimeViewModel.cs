/*
 * Backs the date and time tab. A DeviceDateTimeTimer built from ConfData.TimeClock and
 * ConfData.RelatedSystemTimeClock pushes the running device time into DeviceDateTime, while
 * DeviceDate and DeviceTime hold a separate value that the user edits. Editing is unlocked through
 * ConfData.FuncIsEditMode. Each apply command writes a new time with ConfData.SetTime and then
 * passes the updated clock pair back to the timer. DeviceTime is format-checked both for the UI
 * through IDataErrorInfo and for whole-configuration validation through Validate, and Dispose
 * releases the timer that the constructor starts.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System;
    using System.ComponentModel;

    using DeviceDateTimeTimer = EvdaVan.ConvertUtils.DeviceDateTimeTimer;
    using DeviceDateTimeTimerArgs = EvdaVan.ConvertUtils.DeviceDateTimeTimer.DeviceDateTimeTimerArgs;

    using IConfigurationValidation = Melvitia.Configuration.Types.IConfigurationValidation;
    using ValidationError = Melvitia.Configuration.Types.ValidationError;
    using ValidationType = Melvitia.Configuration.Types.ValidationType;
    using ValidationProcedure = Melvitia.Configuration.Types.ValidationProcedure;
    using ConfigurationValidation = Melvitia.Configuration.Types.ConfigurationValidation;

    using RelayCommand = Melvitia.GUICompoment.MVVMCommon.RelayCommand;

    using System.Text.RegularExpressions;

    public class DateTimeViewModel : RSLoggerConfCommonVM, IDataErrorInfo, IConfigurationValidation, IDisposable
    {
        private const string PROP_NAME_DEVICE_DATE_TIME = "DeviceDateTime";
        private const string PROP_NAME_DEVICE_DATE = "DeviceDate";
        private const string PROP_NAME_DEVICE_TIME = "DeviceTime";

        private const string PROP_NAME_IS_LOW_VOLTAGE = "IsLowVoltage";
        private const string PROP_NAME_DATE_TIME_SETTING_AVAILABLE = "DateTimeSettingAvailable";

        /// <summary>
        /// Created and started in the constructor; its NewTimeEvent is the only thing that sets
        /// DeviceDateTime.
        /// </summary>
        private DeviceDateTimeTimer timer;

        /// <summary>
        /// Set without change notification, so the edit and apply commands raise
        /// PROP_NAME_DATE_TIME_SETTING_AVAILABLE themselves after changing it.
        /// </summary>
        public bool DateTimeSettingAvailable { get; set; }


        private DateTime deviceDateTime;
        public DateTime DeviceDateTime
        {
            get
            {
                return deviceDateTime;
            }
            // There is no equality check here, so every timer tick raises the change, even when
            // the value repeats.
            private set
            {
                deviceDateTime = value;
                OnPropertyChanged(PROP_NAME_DEVICE_DATE_TIME);
            }
        }

        private DateTime deviceDate;
        public DateTime DeviceDate
        {
            get
            {
                return deviceDate;
            }
            set
            {
                // An equal value returns early, so writing the same date again raises no
                // notification.
                if (deviceDate == value)
                {
                    return;
                }
                deviceDate = value;
                OnPropertyChanged(PROP_NAME_DEVICE_DATE);
            }
        }

        private TimeSpan deviceTime;
        public TimeSpan DeviceTime
        {
            get
            {
                return deviceTime;
            }
            set
            {
                if (deviceTime == value)
                {
                    return;
                }
                deviceTime = value;
                OnPropertyChanged(PROP_NAME_DEVICE_TIME);
            }
        }

        public bool IsLowVoltage { get; set; }
 
        public ValidationError ValidationError { get; set; }


        public DateTimeViewModel(RSLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            ValidationError = new ValidationError();

            timer = new DeviceDateTimeTimer(ConfData.TimeClock, ConfData.RelatedSystemTimeClock);
            timer.NewTimeEvent += new DeviceDateTimeTimer.DeviceDateTimeTimerEventHandler(timer_NewTimeEvent);
            timer.Start();

            IsLowVoltage = false;

            // The editable fields start at the local system time, not the device time. DeviceTime
            // takes the time-of-day part of that same instant.
            DeviceDate = DateTime.Now;
            DeviceTime = DeviceDate.TimeOfDay;
            DateTimeSettingAvailable = false;
        }

        public RelayCommand EditDateTimeCommand
        {
            get
            {
                return new RelayCommand(o => {

                    // FuncIsEditMode receives two callbacks: one unlocks the date and time editors
                    // and the other locks them again. That function decides which one runs.
                    ConfData.FuncIsEditMode.Invoke(() => { DateTimeSettingAvailable = true; OnPropertyChanged(PROP_NAME_DATE_TIME_SETTING_AVAILABLE); }, 
                        () =>
                        {
                            DateTimeSettingAvailable = false;
                            OnPropertyChanged(PROP_NAME_DATE_TIME_SETTING_AVAILABLE);
                        });
                });
            }
        }

        public RelayCommand ApplyDateTimeSettingCommand
        {
            get
            {
                return new RelayCommand(o => {

                    // The date part at midnight plus the edited TimeSpan gives the new device
                    // time. For example, the chosen day plus 14:30:00 gives that day at 14:30:00.
                    // DateTime.Now is passed alongside as the matching system moment.
                    ConfData.SetTime(DeviceDate.Date.Add(DeviceTime), DateTime.Now, true);

                    // The timer was built from these same two ConfData values, so after SetTime it
                    // is given the values SetTime just wrote.
                    timer.ActualizeLastTimeReaded(ConfData.TimeClock, ConfData.RelatedSystemTimeClock);

                    DateTimeSettingAvailable = false;
                    
                    OnPropertyChanged(PROP_NAME_DEVICE_DATE_TIME);
                    OnPropertyChanged(PROP_NAME_DATE_TIME_SETTING_AVAILABLE);
                });
            }
        }

        public RelayCommand SetDateTimeFromSystemCommand
        {
            get
            {
                return new RelayCommand(o =>
                {
                    // One captured instant is used for both arguments, so the device time and its
                    // system reference are identical.
                    DateTime systemTime = DateTime.Now;

                    ConfData.SetTime(systemTime, systemTime, true);

                    timer.ActualizeLastTimeReaded(ConfData.TimeClock, ConfData.RelatedSystemTimeClock);

                    OnPropertyChanged(PROP_NAME_DEVICE_DATE_TIME);
                });
            }
        }

        private void timer_NewTimeEvent(object sender, DeviceDateTimeTimerArgs e)
        {
            DeviceDateTime = e.Time;
        }

        public string Error
        {
            get { return null; }
        }
        /// <summary>
        /// IDataErrorInfo lookup used by WPF bindings; null means the property is valid.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                return GetValidationError(propertyName, ValidationType.userInterfaceValidation);
            }
        }

        public string GetValidationError(string aProperty, ValidationType aType)
        {
            string validationResult = null;

            switch (aProperty)
            {
                case PROP_NAME_DEVICE_TIME:
                    // Accepts the default TimeSpan text hh:mm:ss with optional fractional seconds.
                    // For example, 14:30:00 and 14:30:00.5000000 pass, while a value with a day
                    // part such as 1.02:00:00, or any negative value, fails and yields
                    // ExcMessage4.
                    Regex deviceTimeRegEx = new Regex(@"^\d{2}\:\d{2}\:((\d{2}\.\d+)|(\d{2}))$");
                    validationResult = deviceTimeRegEx.IsMatch(DeviceTime.ToString()) ? null : Resources.StrLocal.ExcMessage4;
                    break;
            }



            return validationResult;

        }

        /// <summary>
        /// Only DeviceTime is checked. Validate passes this array to
        /// ConfigurationValidation.IsValid together with GetValidationError.
        /// </summary>
        readonly string[] validatedProperties = { PROP_NAME_DEVICE_TIME };
        public bool Validate()
        {
            // Errors from an earlier run are cleared first, so the list holds only the results of
            // this call.
            ValidationError.ErrorList.Clear();

            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        public void Dispose()
        {
            if (timer != null)
            {
                timer.Dispose();
            }
        }

    }

}
