/*
 * Edits how the device starts. IsSwitchedOn, IsControlledByExternalSignal and AutoStart are stored
 * in ConfData and kept mutually exclusive: turning one on clears the other two and re-raises their
 * change notifications. External-signal control and its polarity option depend on a binar channel
 * numbered 4 being present. Switching on or off by magnet conflicts with MinMaxResetByMagnet. In
 * that case the setter does not store the value; it records which switch was requested and opens a
 * modal MagnetConflictDialog, whose Yes action clears the min/max reset and then stores the
 * requested switch.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using ConfigurationRSLogger = Melvitia.Configuration.Types.RSLogger.ConfigurationRSLogger;
    using ChannelRSLogger = Melvitia.Configuration.Types.RSLogger.ChannelRSLogger;
    using InputTypeEnum = Melvitia.Configuration.Types.RSLogger.InputTypeEnum;

    using RelayCommand = Melvitia.GUICompoment.MVVMCommon.RelayCommand;
    using MagnetConflictDialog = Melvitia.Configuration.ConfigurationGUI.Views.RSLogger.MagnetConflictDialog;

    using DELEGATE_VOID = System.Action;
    using System;
    using System.Linq;

    public class DeviceStartViewModel : RSLoggerConfCommonVM
    {
        public bool IsSwitchedOn
        {
            get
            {
                return ConfData.SwitchedOn;
            }
            set
            {
                ConfData.SwitchedOn = value;
                OnPropertyChanged("IsSwitchedOn");
                // Only turning on has side effects; setting false leaves the other start modes as
                // they were.
                if (value)
                {
                    ConfData.IsControlledByExternalSignal = false;
                    ConfData.AutoStart = false;

                    OnPropertyChanged("IsControlledByExternalSignal");
                    OnPropertyChanged("IsPolarityForExtSignalControlAvailable");
                    OnPropertyChanged("AutoStart");
                }
            }
        }

        public bool IsControlledByExternalSignal
        {
            get
            {
                return ConfData.IsControlledByExternalSignal;
            }
            set
            {
                ConfData.IsControlledByExternalSignal = value;
                OnPropertyChanged("IsControlledByExternalSignal");
                // Polarity availability depends on this flag, so it is re-raised on both true and
                // false.
                OnPropertyChanged("IsPolarityForExtSignalControlAvailable");
                if (value)
                {
                    ConfData.SwitchedOn = false;
                    ConfData.AutoStart = false;

                    OnPropertyChanged("IsSwitchedOn");
                    OnPropertyChanged("AutoStart");
                }
            }
        }

        public bool IsExternalControlByBinSignalAvailable
        {
            get
            {
                return IsExternalControlByBinSignalAvailableGet();
            }
        }

        public bool IsPolarityForExtSignalControlAvailable
        {
            get
            {
                return IsPolarityForExtSignalControlAvailableGet();
            }
        }

        public bool AutoStart
        {
            get
            {
                return ConfData.AutoStart;
            }
            set
            {
                ConfData.AutoStart = value;
                OnPropertyChanged("AutoStart");
                if (value)
                {
                    ConfData.SwitchedOn = false;
                    ConfData.IsControlledByExternalSignal = false;

                    OnPropertyChanged("IsSwitchedOn");
                    OnPropertyChanged("IsControlledByExternalSignal");
                    OnPropertyChanged("IsPolarityForExtSignalControlAvailable");
                }
            }
        }

        /// <summary>
        /// Only the time of day is exposed. The setter keeps the stored date and replaces the time
        /// by adding the ticks to midnight, so a stored day at 10:00 set to 08:15 becomes that day
        /// at 08:15. No change notification is raised.
        /// </summary>
        public TimeSpan AutoStartTime
        {
            get
            {
                return ConfData.AutoStartTime.TimeOfDay;
            }
            set
            {
                ConfData.AutoStartTime = ConfData.AutoStartTime.Date.AddTicks(value.Ticks);
            }
        }

        public DateTime DeviceMinStartDate
        {
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// One month from now, less one day, recomputed on each read.
        /// </summary>
        public DateTime DeviceMaxEndDate
        {
            get
            {
                return DateTime.Now.AddDays(-1).AddMonths(1);
            }
        }

        public DeviceStartViewModel(RSLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
           

        }
        

        bool IsExternalControlByBinSignalAvailableGet()
        {
            // True when ConfData has a channel with Number 4 and input type InputTypeEnum.binar;
            // channels with any other number do not count.
            return ConfData.Channels.FirstOrDefault(o => o.Number == 4 && o.InputType == InputTypeEnum.binar) != null;
        }

        bool IsPolarityForExtSignalControlAvailableGet()
        {
            // Requires Data to be a ConfigurationRSLogger, channel 4 to qualify as above, and
            // external control to be selected.
            return (Data as ConfigurationRSLogger != null && IsExternalControlByBinSignalAvailable && ConfData.IsControlledByExternalSignal);
        }


        public bool SwitchOnByMagnet
        {
            get
            {
                return ConfData.SwitchOnByMagnet;
            }
            set
            {
                // Enabling while MinMaxResetByMagnet is set is handed to the dialog, so ConfData
                // keeps false until Yes is chosen.
                if (value && ConfData.MinMaxResetByMagnet)
                {
                    conflictForSwitchOn = true;
                    ShowConflictDialog(Resources.StrLocal.MagnetConflictDialogTurnOnTitle,
                                       Resources.StrLocal.MagnetConflictDialogTurnOffMessage,
                                       Resources.StrLocal.MagnetConflictDialogTurnOffQuestion);
                }
                else
                {
                    ConfData.SwitchOnByMagnet = value;
                }
                // Raised on both branches so the bound control re-reads ConfData and shows the
                // stored value, which stays unchanged while the dialog is open.
                OnPropertyChanged("SwitchOnByMagnet");
            }
        }

        public bool SwitchOffByMagnet
        {
            get
            {
                return ConfData.SwitchOffByMagnet;
            }
            set
            {
                if (value && ConfData.MinMaxResetByMagnet)
                {
                    conflictForSwitchOn = false;
                    ShowConflictDialog(Resources.StrLocal.MagnetConflictDialogTurnOffTitle,
                                       Resources.StrLocal.MagnetConflictDialogTurnOffMessage,
                                       Resources.StrLocal.MagnetConflictDialogTurnOffQuestion);

                }
                else
                {
                    ConfData.SwitchOffByMagnet = value;
                }
                OnPropertyChanged("SwitchOffByMagnet");
            }
        }

        /// <summary>
        /// Set by whichever magnet setter opened the dialog, and read by ConflictDialogYesAction to
        /// decide which switch to turn on. A second conflict before Yes overwrites it.
        /// </summary>
        bool conflictForSwitchOn;

        void ConflictDialogYesAction()
        {
            // The reset is cleared first, which removes the conflict; then only the requested
            // switch is enabled.
            ConfData.MinMaxResetByMagnet = false;
            if (conflictForSwitchOn)
            {
                ConfData.SwitchOnByMagnet = true;
                OnPropertyChanged("SwitchOnByMagnet");
                return;
            }
            ConfData.SwitchOffByMagnet = true;

            OnPropertyChanged("SwitchOffByMagnet");
        }

        private void ShowConflictDialog(string aTitle, string aMessage, string aQuestion)
        {
            // The dialog view is queued on MainDispatcher, while IsModalView is set at once on the
            // calling thread. Its view model gets this instance, used to close the modal, and a
            // Yes callback; choosing No changes nothing.
            RootMainViewModel.MainDispatcher.BeginInvoke(new DELEGATE_VOID(() =>
            {
                RootMainViewModel.ModalView = new MagnetConflictDialog
                {
                    DataContext = new MagnetConflictDialogViewModel(this, o =>
                    {
                        ConflictDialogYesAction();

                    })
                    {
                        Title = aTitle,
                        Message = aMessage,
                        Question = aQuestion
                    }
                }; 
            }));
            RootMainViewModel.IsModalView = true;
        }


    }

}
