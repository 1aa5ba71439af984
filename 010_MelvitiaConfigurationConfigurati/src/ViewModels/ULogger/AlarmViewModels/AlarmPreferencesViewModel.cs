/*
 * Exposes the alarm time-restriction settings in DataUL.Alarms to a view. Seven boolean day
 * properties read and write single flags of the DaysOfWeek bitmask, and after each write the
 * selected days are counted again. Derived flags report whether exactly one day is selected,
 * whether the daily time window is valid, and whether the latched-alarm and time-evaluation
 * options may be edited. The constructor computes these flags once and then subscribes to
 * PropertyChanged on the alarm data, so the flags are recomputed when the underlying settings
 * change. Turning the restriction on while no day is selected selects all seven days.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using Melvitia.Configuration;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmUC;
using Melvitia.Configuration.ConfigurationGUI.Resources;

using static Melvitia.Configuration.ConfigurationGUI.UserControls.RecipientsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger;
using Melvitia.Configuration.ConfigurationGUI.UserControls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.AlarmViewModels
{
    public class AlarmPreferencesViewModel : ULoggerConfCommonVM
    {
        #region Members
        /// <summary>
        /// Backing field for OnlyOneDay; true when exactly one day flag is set in DaysOfWeek, as
        /// computed by CheckIsOnlyOneDaySelected.
        /// </summary>
        bool onlyOneDay;
        /// <summary>
        /// Backing field for IsValidInterval, written only by CheckIsValidInterval.
        /// </summary>
        bool isValidInterval;
        bool isEnabledTimeEval;
        bool isEnabledLatchedAlarms;
        #endregion

        #region DayOfWeekProperties
        /// <summary>
        /// The getter reads the flag straight from the mask, so nothing is cached here. The setter
        /// ORs the flag in or ANDs its complement, leaving the other days untouched: with Monday
        /// and Friday set, setting this to false leaves only Friday.
        /// </summary>
        public bool DayMonday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Monday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Monday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Monday;
                }

                OnPropertyChanged("DayMonday");
                // Recounting after the mask change keeps OnlyOneDay in step with every day toggle.
                CheckIsOnlyOneDaySelected();
            }
        }

        /// <summary>
        /// Same pattern as DayMonday, acting on the Tuesday flag.
        /// </summary>
        public bool DayTuesday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Tuesday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Tuesday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Tuesday;
                }

                OnPropertyChanged("DayTuesday");
                CheckIsOnlyOneDaySelected();
            }
        }

        public bool DayWednesday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Wednesday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Wednesday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Wednesday;
                }

                OnPropertyChanged("DayWednesday");
                CheckIsOnlyOneDaySelected();
            }
        }

        public bool DayThursday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Thursday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Thursday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Thursday;
                }

                OnPropertyChanged("DayThursday");
                CheckIsOnlyOneDaySelected();
            }
        }

        public bool DayFriday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Friday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Friday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Friday;
                }

                OnPropertyChanged("DayFriday");
                CheckIsOnlyOneDaySelected();
            }
        }

        public bool DaySaturday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Saturday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Saturday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Saturday;
                }

                OnPropertyChanged("DaySaturday");
                CheckIsOnlyOneDaySelected();
            }
        }

        /// <summary>
        /// Same pattern as DayMonday, acting on the Sunday flag; every day setter ends with the
        /// same notify-then-recount sequence.
        /// </summary>
        public bool DaySunday
        {
            get
            {
                return DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(WeekDaysEnum.Sunday);
            }
            set
            {
                if (value)
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek |= WeekDaysEnum.Sunday;
                }
                else
                {
                    DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek &= ~WeekDaysEnum.Sunday;
                }

                OnPropertyChanged("DaySunday");
                CheckIsOnlyOneDaySelected();
            }
        }

        /// <summary>
        /// Set by CheckIsOnlyOneDaySelected whenever the day mask changes, and raises its own
        /// change notification for bindings.
        /// </summary>
        public bool OnlyOneDay
        {
            get
            {
                return onlyOneDay;
            }
            set
            {
                onlyOneDay = value;
                OnPropertyChanged("OnlyOneDay");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// False only while the restriction and the daily time window are both on and DailyTimeFrom
        /// is not earlier than DailyTimeTo.
        /// </summary>
        public bool IsValidInterval
        {
            get
            {
                return isValidInterval;
            }
            set
            {
                isValidInterval = value;
                OnPropertyChanged("IsValidInterval");
            }
        }

        /// <summary>
        /// Written by UpdateIsEnabled from the LatchedAlarms and restriction Enabled values.
        /// </summary>
        public bool IsEnabledTimeEval
        {
            get => isEnabledTimeEval;
            set
            {
                isEnabledTimeEval = value;
                OnPropertyChanged(nameof(IsEnabledTimeEval));
            }
        }

        public bool IsEnabledLatchedAlarms
        {
            get => isEnabledLatchedAlarms;
            set
            {
                isEnabledLatchedAlarms = value;
                OnPropertyChanged(nameof(IsEnabledLatchedAlarms));
            }
        }
        #endregion

        #region Commands
        public RelayCommand LatchedAlarmsHelpCommand { get; private set; }
        #endregion

        #region Command Methods
        /// <summary>
        /// Creates a fresh help view on each invocation and hands it to the base class's
        /// ShowHelpDialog.
        /// </summary>
        private void LatchedAlarmsHelp()
        {
            var helpUserControl = new LatchedAlarmsHelpView();
            ShowHelpDialog(helpUserControl);
        }

        private void InitializeCommands()
        {
            LatchedAlarmsHelpCommand = new RelayCommand(o => LatchedAlarmsHelp());
        }
        #endregion

        #region Constructors         
        /// <summary>
        /// Commands are created first, then the derived flags get their initial values, because the
        /// handlers below fire only on later changes.
        /// </summary>
        public AlarmPreferencesViewModel(ULoggerMenuMainVM rootMainVM) : base(rootMainVM)
        {
            InitializeCommands();
            CheckIsOnlyOneDaySelected();
            CheckIsValidInterval();

            DataUL.Alarms.AlarmTimeRestriction.PropertyChanged += (sender, propEventArgs) =>
            {
                if (propEventArgs.PropertyName == "Enabled")
                {
                    // A DaysOfWeek value of 0 means no day flags are set. Going through the day
                    // setters, rather than assigning the mask, raises a notification for each day
                    // and recounts, which leaves OnlyOneDay false.
                    if (DataUL.Alarms.AlarmTimeRestriction.Enabled && DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek == 0)
                    {
                        DayMonday = true;
                        DayTuesday = true;
                        DayWednesday = true;
                        DayThursday = true;
                        DayFriday = true;
                        DaySaturday = true;
                        DaySunday = true;
                    }

                    // Enabled takes part in the validity test, so turning it on or off can change
                    // IsValidInterval.
                    CheckIsValidInterval();
                }
                else if (propEventArgs.PropertyName == "DailyTimeFrom" || propEventArgs.PropertyName == "DailyTimeTo" || propEventArgs.PropertyName == "DailyTime")
                {
                    CheckIsValidInterval();
                }
            };

            UpdateIsEnabled();

            DataUL.Alarms.PropertyChanged += (sender, propEventArgs) =>
            {
                if (propEventArgs.PropertyName == "LatchedAlarms")
                {
                    UpdateIsEnabled();
                }
            };
            // This is a second handler on the same event; for an Enabled change, the handler above
            // runs first because multicast delegates run in subscription order.
            DataUL.Alarms.AlarmTimeRestriction.PropertyChanged += (sender, propEventArgs) =>
            {
                if (propEventArgs.PropertyName == "Enabled")
                {
                    UpdateIsEnabled();
                }
            };

        }
        #endregion

        #region Methods

        /// <summary>
        /// The comparison is strict, so equal From and To times count as invalid. When the
        /// restriction or its daily window is off, the interval is always reported valid.
        /// </summary>
        private void CheckIsValidInterval()
        {
            if (DataUL.Alarms.AlarmTimeRestriction.Enabled && DataUL.Alarms.AlarmTimeRestriction.DailyTime)
            {
                IsValidInterval = DataUL.Alarms.AlarmTimeRestriction.DailyTimeFrom < DataUL.Alarms.AlarmTimeRestriction.DailyTimeTo;
            }
            else
            {
                IsValidInterval = true;
            }
        }

        private void CheckIsOnlyOneDaySelected()
        {
            int count = 0;

            // HasFlag with a zero value is always true, so None is skipped or it would add one to
            // every count. For example, Monday plus Wednesday gives count 2, so OnlyOneDay is
            // false.
            foreach (WeekDaysEnum day in Enum.GetValues(typeof(WeekDaysEnum)))
            {
                if (day == WeekDaysEnum.None)
                    continue;

                if (DataUL.Alarms.AlarmTimeRestriction.DaysOfWeek.HasFlag(day))
                {
                    count++;
                }
            }

            OnlyOneDay = count == 1;
        }

        /// <summary>
        /// With the restriction on and latching off, latching is not editable but time evaluation
        /// is. With latching on and the restriction off, time evaluation is not editable. When both
        /// are off or both are on, both options stay editable.
        /// </summary>
        private void UpdateIsEnabled()
        {
            IsEnabledLatchedAlarms = !DataUL.Alarms.AlarmTimeRestriction.Enabled || DataUL.Alarms.LatchedAlarms;
            IsEnabledTimeEval = !DataUL.Alarms.LatchedAlarms || DataUL.Alarms.AlarmTimeRestriction.Enabled;
        }
        #endregion
    }



}
