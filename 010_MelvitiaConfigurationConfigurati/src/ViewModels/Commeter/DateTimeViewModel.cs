/*
 * Shows and sets the device clock on the Commeter date and time page. A timer seeded with the
 * device time and the matching system time reports a running device time, which is pushed into
 * DeviceDateTime. DeviceDate and DeviceTime are separate edit fields. They are combined only when
 * the apply command writes them to the configuration, after which the timer is re-seeded from the
 * configuration's clocks. The DeviceTime text is checked against a fixed pattern, both through
 * IDataErrorInfo for the UI and through Validate.
 */
using System;
using System.ComponentModel;
using Melvitia.Configuration.Types;
using EvdaVan.ConvertUtils;
using Melvitia.Configuration.Types.Commeter;
using System.Text.RegularExpressions;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    public class DateTimeViewModel : CommeterConfCommonVM, IDataErrorInfo, IConfigurationValidation, IDisposable
    {
        /// <summary>
        /// Created and started in the constructor and released in Dispose; its NewTimeEvent drives
        /// DeviceDateTime.
        /// </summary>
        private DeviceDateTimeTimer timer;

        private const string PROP_NAME_DEVICE_DATE_TIME = "DeviceDateTime";
        private DateTime deviceDateTime;
        /// <summary>
        /// Read-only to the view; it changes only when the timer raises NewTimeEvent, and every
        /// assignment notifies, even when the value is the same.
        /// </summary>
        public DateTime DeviceDateTime
        {
            get { return deviceDateTime; }
            private set
            {
                deviceDateTime = value;
                OnPropertyChanged(PROP_NAME_DEVICE_DATE_TIME);
            }
        }


        private const string PROP_NAME_DEVICE_DATE = "DeviceDate";
        private DateTime deviceDate;
        public DateTime DeviceDate
        {
            get { return deviceDate; }
            set
            {
                if (deviceDate == value)
                {
                    return;
                }
                deviceDate = value;
                OnPropertyChanged(PROP_NAME_DEVICE_DATE);
                
            }
        }

        private const string PROP_NAME_DEVICE_TIME = "DeviceTime";
        private TimeSpan deviceTime;
        public TimeSpan DeviceTime
        {
            get { return deviceTime; }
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

        private const string PROP_NAME_IS_LOW_VOLTAGE = "IsLowVoltage";
        public bool IsLowVoltage { get; set; }

        private const string PROP_NAME_DATE_TIME_SETTING_AVAILABLE = "DateTimeSettingAvailable";
        /// <summary>
        /// A plain auto-property with no notification, so each place that changes it raises the
        /// DateTimeSettingAvailable event by hand.
        /// </summary>
        public bool DateTimeSettingAvailable { get; set; }

        #region Validation

        public ValidationError ValidationError { get; set; }

        private readonly string[] validatedProperties =
        {
            PROP_NAME_DEVICE_TIME
        };

        public DateTimeViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            ValidationError = new ValidationError();
            timer = new DeviceDateTimeTimer(ConfData.TimeClock, ConfData.RelatedSystemTimeClock);
            timer.NewTimeEvent += Timer_NewTimeEvent;
            timer.Start();
            IsLowVoltage = false;
            // The edit fields start at the PC's current date and time of day; editing stays locked
            // until EditDateTimeCommand enables it.
            DeviceDate = DateTime.Now;
            DeviceTime = DeviceDate.TimeOfDay;
            DateTimeSettingAvailable = false;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property creates a new RelayCommand instance.
        /// </summary>
        public RelayCommand EditDateTimeCommand
        {
            get
            {
                return new RelayCommand(o =>
                {
                    // The edit-mode check gets two callbacks: the first unlocks the date and time
                    // fields and the second keeps them locked.
                    ConfData.FuncIsEditMode.Invoke(() => { DateTimeSettingAvailable = true; OnPropertyChanged(PROP_NAME_DATE_TIME_SETTING_AVAILABLE); }, () =>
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
                return new RelayCommand(o =>
                {
                    // The date part of DeviceDate plus DeviceTime forms the new device time; for
                    // example, a DeviceTime of 08:30:00 gives that day at 08:30. It is stored
                    // together with the current system time, and the timer is then re-seeded so
                    // the shown clock runs from the new value.
                    ConfData.SetTime(DeviceDate.Date.Add(DeviceTime), DateTime.Now, true);
                    timer.ActualizeLastTimeReaded(ConfData.TimeClock, ConfData.RelatedSystemTimeClock);
                    OnPropertyChanged(PROP_NAME_DEVICE_DATE_TIME);

                    DateTimeSettingAvailable = false;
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
                    DateTime dt = DateTime.Now;
                    // The same instant is used for both device and system time. Unlike apply, this
                    // command leaves DateTimeSettingAvailable unchanged.
                    ConfData.SetTime(dt, dt, true);
                    timer.ActualizeLastTimeReaded(ConfData.TimeClock, ConfData.RelatedSystemTimeClock);
                    OnPropertyChanged(PROP_NAME_DEVICE_DATE_TIME);
                });
            }
        }


        #endregion

        private void Timer_NewTimeEvent(object sender, DeviceDateTimeTimer.DeviceDateTimeTimerArgs e)
        {
            DeviceDateTime = e.Time;
        }

        #region Validation members

        public string Error
        {
            get { return null; }
        }

        public string this[string propertyName]
        {
            // Only DeviceTime has a rule; every other property name yields null, meaning no error.
            get { return GetValidationError(propertyName, ValidationType.globalClassValidation); }
        }

        public string GetValidationError(string aProperty, ValidationType aType)
        {
            string result = null;


            if(aProperty == PROP_NAME_DEVICE_TIME)
            {
                // DeviceTime.ToString() uses the constant TimeSpan format: "08:30:00" and
                // "08:30:00.5000000" match. A value with a day part, such as "1.02:00:00", or a
                // negative value with a leading minus does not match.
                Regex reg = new Regex(@"^\d{2}\:\d{2}\:((\d{2}\.\d+)|(\d{2}))$");
                result = !reg.IsMatch(DeviceTime.ToString()) ? Resources.StrLocal.ExcMessage4 : null;
            }

            return result;
        }

        /// <summary>
        /// Validate the current configuration setting
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            ValidationError.ErrorList.Clear();

            // The error list is cleared first so errors from an earlier run do not carry over;
            // each name in validatedProperties is then checked through GetValidationError.
            return ConfigurationValidation.IsValid(validatedProperties, GetValidationError, ValidationError);
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            if(timer!=null)
            {
                timer.Dispose();
            }
        }
        #endregion
    }
}
