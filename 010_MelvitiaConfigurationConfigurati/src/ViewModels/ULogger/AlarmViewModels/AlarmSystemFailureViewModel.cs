/*
 * Backs the system-failure alarm page. It derives warning visibilities for the LED, acoustic and
 * SignalOUT actions from DataUL flags, and it shows the actions area when any of five system-alarm
 * causes is selected. It also builds two SMS recipient view models, one for the beginning and one
 * for the expiration. The alarm delay is edited through a linked pair: a list selection and a
 * custom seconds value. The list value 65535 selects the custom entry, and in that mode the custom
 * value is what gets written to SystemAlarmDelay. The constructor seeds both values from the
 * stored delay and subscribes to Alarms.PropertyChanged so that ActionsVisible is re-raised when a
 * cause flag changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

using Melvitia.Configuration;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Resources;

using static Melvitia.Configuration.ConfigurationGUI.UserControls.RecipientsViewModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews;
using Melvitia.Configuration.ConfigurationGUI.UserControls;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.AlarmViewModels
{
    public class AlarmSystemFailureViewModel : ULoggerConfCommonVM
    {
        #region Properties
        /// <summary>
        /// Shown only when the system alarm has the LED action set while the general alarm LED is
        /// not set.
        /// </summary>
        public Visibility LEDWarningVisibility
        {
            get
            {
                if (DataUL.Alarms.GeneralAlarmLED || !DataUL.Alarms.SystemAlarmActionLED)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Like the LED warning, but the device must also include acoustic signaling.
        /// </summary>
        public Visibility AcousticWarningVisibility
        {
            get
            {
                if (!DataUL.AcousticSignalingIncluded || DataUL.Alarms.GeneralAlarmAcoustic|| !DataUL.Alarms.SystemAlarmActionAcoustic)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// Like the LED warning, but the device must also include SignalOUT.
        /// </summary>
        public Visibility SignalOUTWarningVisibility
        {
            get
            {
                if (!DataUL.SignalOUTIncluded || DataUL.Alarms.GeneralAlarmSignalOUT || !DataUL.Alarms.SystemAlarmActionSignalOUT)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// True if any one of the five system-alarm causes is selected; change notification comes
        /// from SystemAlarmPropertyChangedEventHandler.
        /// </summary>
        public bool ActionsVisible
        {
            get
            {
                return this.DataUL.Alarms.SystemAlarmMeasurementError ||
                    this.DataUL.Alarms.SystemAlarmConfigurationError ||
                    this.DataUL.Alarms.SystemAlarmExternalPowerLost ||
                    this.DataUL.Alarms.SystemAlarmBatteryLow ||
                    this.DataUL.Alarms.SystemAlarmBatteryDischarged;
            }
        }

        public RecipientsViewModel RecipientsOnBeginningSettingVM { get; set; }

        public RecipientsViewModel RecipientsOnExpirationSettingVM { get; set; }
        #endregion

        #region Commands
        public ICommand SMSRecipientsListHelpCommand { get; private set; }
        #endregion

        #region Constructors
        public AlarmSystemFailureViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            DataUL.Alarms.PropertyChanged += new PropertyChangedEventHandler(SystemAlarmPropertyChangedEventHandler);

            // Both recipient models share the same SMSRecipients list and differ only in the
            // selection they edit: SendOnBeginning or SendOnExpiration.
            RecipientsOnBeginningSettingVM = new RecipientsViewModel(DataUL.Modem.SMSRecipients, DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning, rootMainViewModel, DataUL, MsgSendingType.sms);
            RecipientsOnExpirationSettingVM = new RecipientsViewModel(DataUL.Modem.SMSRecipients, DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration, rootMainViewModel, DataUL, MsgSendingType.sms);
            SMSRecipientsListHelpCommand = new RelayCommand(o =>
            {
                var helpUserControl = new SMSRecipientsListHelpView();
                ShowHelpDialog(helpUserControl);
            });

            // The delay backing fields are assigned directly, so setting up the initial state
            // raises no notifications and writes nothing back to SystemAlarmDelay.
            InitializeDelaySettings();
        }
        #endregion

        #region Events
        /// <summary>
        /// Each of the five cause names raises ActionsVisible; any other property name is ignored.
        /// </summary>
        private void SystemAlarmPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SystemAlarmMeasurementError":  OnPropertyChanged("ActionsVisible"); break;
                case "SystemAlarmConfigurationError": OnPropertyChanged("ActionsVisible"); break;
                case "SystemAlarmExternalPowerLost": OnPropertyChanged("ActionsVisible"); break;
                case "SystemAlarmBatteryLow": OnPropertyChanged("ActionsVisible"); break;
                case "SystemAlarmBatteryDischarged": OnPropertyChanged("ActionsVisible"); break;
                default:
                    break;
            }
        }
        #endregion

        #region Members
        /// <summary>
        /// Custom delay in seconds; as a ushort it can hold 0 to 65535.
        /// </summary>
        private ushort delayCustomDataValue;
        private int delayListDataValue;
        #endregion

        #region DelayProperties

        /// <summary>
        /// Holds the delay value picked from the list, or 65535 for the custom entry.
        /// </summary>
        public int DelayListDataValue
        {
            get
            {
                return this.delayListDataValue;
            }

            set
            {
                if (this.delayListDataValue == value)
                {
                    return;
                }

                // Choosing the custom entry writes the current custom seconds to the model. With a
                // custom value of 90, SystemAlarmDelay becomes 90. Any other value is written as
                // is: choosing 60 stores 60 and collapses the custom field.
                if (value.Equals(65535))
                {
                    this.delayListDataValue = value;
                    DataUL.Alarms.SystemAlarmDelay = (int)DelayCustomDataValue;
                    this.OnPropertyChanged("DelayCustomDataValue");
                }
                else
                {
                    this.delayListDataValue = value;
                    DataUL.Alarms.SystemAlarmDelay = value;
                }

                this.OnPropertyChanged("DelayListDataValue");
                this.OnPropertyChanged("DelayCustomDataValueVisibility");
                this.OnPropertyChanged("DelayCustomInfo");
            }
        }

        /// <summary>
        /// Splits the custom seconds into hour, minute and second parts, and uses the singular word
        /// for any part equal to 1. For example, 3661 gives 1 hour, 1 minute, 1 second. The
        /// maximum, 65535, gives 18 hours, 12 minutes, 15 seconds, which stays under a day, so
        /// ts.Hours holds every hour.
        /// </summary>
        public string DelayCustomInfo
        {
            get
            {
                TimeSpan ts = new TimeSpan(0, 0, (int)DelayCustomDataValue);

                string hours = StrLocal.HoursStr;
                string minutes = StrLocal.MinutesStr;
                string seconds = StrLocal.SecondPluralStr;

                if (ts.Hours == 1)
                {
                    hours = StrLocal.HourStr;
                }

                if (ts.Minutes == 1)
                {
                    minutes = StrLocal.MinuteStr;
                }

                if (ts.Seconds == 1)
                {
                    seconds = StrLocal.SecondSingularStr;
                }

                return string.Format("{0} {3}, {1} {4}, {2} {5}", ts.Hours, ts.Minutes, ts.Seconds, hours, minutes, seconds);
            }
        }

        public ushort DelayCustomDataValue
        {
            get
            {
                return this.delayCustomDataValue;
            }

            set
            {
                if (this.delayCustomDataValue == value)
                {
                    return;
                }

                // Edits made while the list is not on the custom entry are dropped, and the
                // backing field is not updated.
                if (!this.delayListDataValue.Equals(65535))
                {
                    return;
                }

                this.delayCustomDataValue = value;
                DataUL.Alarms.SystemAlarmDelay = value;
                this.OnPropertyChanged("DelayCustomDataValue");
                this.OnPropertyChanged("DelayCustomInfo");
            }
        }

        public Visibility DelayCustomDataValueVisibility
        {
            get
            {
                if (!this.DelayListDataValue.Equals(65535))
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The custom value is always seeded from the stored delay. The list takes the stored delay
        /// only when it is 65535 or a key in AlarmDelayValues; otherwise the list switches to the
        /// custom entry. For example, a stored 90 that is not in the list gives list 65535 and
        /// custom 90.
        /// </summary>
        private void InitializeDelaySettings()
        {
            delayCustomDataValue = (ushort)DataUL.Alarms.SystemAlarmDelay;

            if (DataUL.Alarms.SystemAlarmDelay.Equals(65535))
            {
                delayListDataValue = 65535;
            }
            else if (RootMainViewModel.Ranges.AlarmDelayValues.ContainsKey(DataUL.Alarms.SystemAlarmDelay))
            {
                delayListDataValue = DataUL.Alarms.SystemAlarmDelay;
            }
            else
            {
                delayListDataValue = 65535;
            }
        }
        #endregion

    }



}
