/*
 * Presents the alarm-confirmation settings of the multilogger configuration as bindable properties
 * over DataML. Each setter first checks for a real change, then passes DataML.FuncIsEditMode two
 * callbacks. The first writes the model and raises change notifications; the second only raises
 * them, so a declined edit makes the bound control reread and show the unchanged model value.
 * Derived flags are computed on every read, and the constructor's DataML.PropertyChanged handler
 * re-raises them when the model fields they depend on change.
 */
using System;
using System.Windows;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.AlarmViewModels
{
    class AlarmMuteViewModel : MultiLoggerConfCommonVM
    {

  
        /// <summary>
        /// Confirmation on the device itself; DeactivateDetailsVisibility is notified with it
        /// because it reads this flag.
        /// </summary>
        public bool DeactivateFromLocal
        {
            get
            {
                return DataML.GeneralAlarmConfirmFromDevice;
            }
            set
            {
                if (DataML.GeneralAlarmConfirmFromDevice == value)
                    return;

                DataML.FuncIsEditMode(
                    () =>
                    {
                        DataML.GeneralAlarmConfirmFromDevice = value;
                        OnPropertyChanged("DeactivateFromLocal");
                        OnPropertyChanged("DeactivateDetailsVisibility");
                    },
                    () =>
                    {
                        OnPropertyChanged("DeactivateFromLocal");
                        OnPropertyChanged("DeactivateDetailsVisibility");
                    });

            }
        }

        public bool DeactivateFromRemote
        {
            get
            {
                return DataML.GeneralAlarmConfirmFromPC;
            }
            set
            {
                if (DataML.GeneralAlarmConfirmFromPC == value)
                    return;

                DataML.FuncIsEditMode(
                    () =>
                    {
                        DataML.GeneralAlarmConfirmFromPC = value;
                        OnPropertyChanged("DeactivateFromRemote");
                        OnPropertyChanged("DeactivateDetailsVisibility");
                    },
                    () =>
                    {
                        OnPropertyChanged("DeactivateFromRemote");
                        OnPropertyChanged("DeactivateDetailsVisibility");
                    });

            }
        }

        /// <summary>
        /// Maps a checkbox onto the confirmation-mode enum: true writes Mute, false writes Direct.
        /// Clearing the box therefore replaces any other mode the model held with Direct.
        /// </summary>
        public bool AlarmOutMute
        {
            get
            {
                return DataML.GeneralAlarmConfirmationMode.Equals(Types.Multilogger.AlarmSignalConfirmationEnum.Mute);
            }
            set
            {
                if (DataML.GeneralAlarmConfirmationMode.Equals(Types.Multilogger.AlarmSignalConfirmationEnum.Mute) == value)
                    return;

                DataML.FuncIsEditMode(
                    () =>
                    {
                        if (value)
                        {
                            DataML.GeneralAlarmConfirmationMode = Types.Multilogger.AlarmSignalConfirmationEnum.Mute;
                        }
                        else
                        {
                            DataML.GeneralAlarmConfirmationMode = Types.Multilogger.AlarmSignalConfirmationEnum.Direct;
                        }

                        OnPropertyChanged("AlarmOutMute");
                        OnPropertyChanged("AlarmOutMuteWarnMsgAvailable");
                    },
                    () =>
                    {
                        OnPropertyChanged("AlarmOutMute");
                        OnPropertyChanged("AlarmOutMuteWarnMsgAvailable");
                    });

            }
        }


        /// <summary>
        /// True when signals are set to be muted but the alarm output itself is off, e.g.
        /// GeneralAlarmAlarmOut false with mode Mute gives true.
        /// </summary>
        public bool AlarmOutMuteWarnMsgAvailable
        {
            get
            {
                return !DataML.GeneralAlarmAlarmOut && AlarmOutMute;
            }
        }

        /// <summary>
        /// On whenever the confirmation interval is nonzero. The setter has no change check and
        /// writes through AlarmConfirmInterval. Setting true while the interval is 30 therefore
        /// resets it to 15, and setting false writes 0.
        /// </summary>
        public bool ReactivateMutedSignaling
        {
            get
            {

                return AlarmConfirmInterval != 0;
            }
            set
            {
                DataML.FuncIsEditMode(
                    () =>
                    {
                        if (!value)
                        {
                            AlarmConfirmInterval = 0;
                        }
                        else
                        {
                            AlarmConfirmInterval = 15;
                        }

                        OnPropertyChanged("ReactivateMutedSignaling");
                    },
                    () =>
                    {
                        OnPropertyChanged("ReactivateMutedSignaling");
                    });
            }
        }

        public byte AlarmConfirmInterval
        {
            get
            {
                return DataML.AlarmConfirmationInterval;
            }
            set
            {
                if (value == DataML.AlarmConfirmationInterval) return;
                // The new value is written first while FuncIsEditMode is swapped for a delegate
                // that runs its first callback at once. Any edit-mode check reached during the
                // assignment therefore passes, and the original delegate is put back before the
                // real check below.
                byte oldValue = DataML.AlarmConfirmationInterval;
                var del = DataML.FuncIsEditMode;
                DataML.FuncIsEditMode = (a, b) => a();
                DataML.AlarmConfirmationInterval = value;
                DataML.FuncIsEditMode = del;
                DataML.FuncIsEditMode(() =>
                {
                    OnPropertyChanged("AlarmConfirmInterval");
                },
                () =>
                {
                    // Declined path: the delegate becomes a no-op so restoring oldValue starts no
                    // further callbacks. Then the original delegate is reinstated and the UI
                    // re-reads the old value.
                    DataML.FuncIsEditMode = (a, b) =>
                    {
                    };
                    DataML.AlarmConfirmationInterval = oldValue;
                    DataML.FuncIsEditMode = del;

                    OnPropertyChanged("AlarmConfirmInterval");
                });


            }
        }

        /// <summary>
        /// Reactivation is offered only when some signal can be muted: acoustic alarm on, or an
        /// included alarm output that is enabled and in Mute mode.
        /// </summary>
        public bool ReactivateAlarmAvailable
        {
            get
            {
                return DataML.GeneralAlarmAcoustic || (DataML.AlarmOutIncluded &&
                      DataML.GeneralAlarmAlarmOut
                      && AlarmOutMute);
            }
        }

        public Visibility DeactivateDetailsVisibility
        {
            get
            {
                // Collapsed only when neither local nor remote confirmation is enabled.
                if (!DeactivateFromLocal && !DeactivateFromRemote)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public AlarmMuteViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {

            // Keeps the computed flags in step with model changes made elsewhere. A change to
            // GeneralAlarmAlarmOut affects both derived flags, while the other two names affect
            // only ReactivateAlarmAvailable.
            DataML.PropertyChanged += (sender, e) =>
            {
                switch (e.PropertyName)
                {
                    case "GeneralAlarmAlarmOut":
                        OnPropertyChanged("AlarmOutMuteWarnMsgAvailable");
                        OnPropertyChanged("ReactivateAlarmAvailable");
                        break;
                    case "GeneralAlarmAcoustic":
                    case "GeneralAlarmConfirmationMode":
                        OnPropertyChanged("ReactivateAlarmAvailable");
                        break;
                }
            };


        }

    }
}
