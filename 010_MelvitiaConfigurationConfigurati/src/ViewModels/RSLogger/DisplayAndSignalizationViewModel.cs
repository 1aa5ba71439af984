/*
 * Backs the display and signalization tab. Availability flags for the dew point, difference, binar
 * and voltage options combine a fixed list of device kinds with ConfData.DisplayIsSwitchedOn, and
 * are re-announced together whenever the display switch changes. Two commands forward to optional
 * delegates on the root view model. ResetMinMaxByMagnet conflicts with switching on or off by
 * magnet: enabling it while either switch is set opens a modal MagnetConflictDialog whose message
 * depends on which switches are active, and choosing Yes turns both switches off and the reset on.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    using RSLoggerDeviceType = Melvitia.Types.RSLoggers;
    using RelayCommand = Melvitia.GUICompoment.MVVMCommon.RelayCommand;

    using EnergyLowPowerDialogView = Melvitia.Configuration.ConfigurationGUI.Views.RSLogger.EnergyLowPowerDialogView;
    using MagnetConflictDialog = Melvitia.Configuration.ConfigurationGUI.Views.RSLogger.MagnetConflictDialog;

    using DELEGATE_VOID = System.Action;

    public class DisplayAndSignalizationViewModel : RSLoggerConfCommonVM
    {
        /// <summary>
        /// Device kinds that offer the dew point option; ConfData.Kind is cast to
        /// RSLoggerDeviceType and looked up in this list.
        /// </summary>
        private List<RSLoggerDeviceType> devicesWithDewPoint = new List<RSLoggerDeviceType>
        {
            RSLoggerDeviceType.RSLOGGER_DEW_POINT_R,
            RSLoggerDeviceType.RSLOGGER_CO_2_R,
            RSLoggerDeviceType.RSLOGGER_DEW_POINT_VC,
            RSLoggerDeviceType.RSLOGGER_DEW_POINT_RT,
            RSLoggerDeviceType.RSLOGGER_CO_2_EE,
            RSLoggerDeviceType.RSLOGGER_CO_2_T
        };

        /// <summary>
        /// Kinds that offer the difference option. RSLOGGER_DEW_POINT_VC is also in the dew point
        /// list, so it offers both.
        /// </summary>
        private List<RSLoggerDeviceType> devicesWithDifference = new List<RSLoggerDeviceType>
        {
            RSLoggerDeviceType.RSLOGGER_TH_P,
            RSLoggerDeviceType.RSLOGGER_AIR_BINAR,
            RSLoggerDeviceType.RSLOGGER_DEW_POINT_VC
        };

        /// <summary>
        /// Kinds that offer the voltage option. RSLOGGER_DEW_POINT_RT and RSLOGGER_CO_2_EE are also
        /// in the dew point list.
        /// </summary>
        private List<RSLoggerDeviceType> devicesWithVoltage = new List<RSLoggerDeviceType>
        {
            RSLoggerDeviceType.RSLOGGER_DEW_POINT_RT,
            RSLoggerDeviceType.RSLOGGER_TH_P_T,
            RSLoggerDeviceType.RSLOGGER_TH_P_C,
            RSLoggerDeviceType.RSLOGGER_CO_2_EE
        };

        public RelayCommand CancelAlarmSignalizationCommand { get; private set; }
        public RelayCommand ResetMinMaxCommand { get; private set; }

        public DisplayAndSignalizationViewModel(RSLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            // With a null root the commands are never created and stay null.
            if (rootMainViewModel != null)
            {
                InitializeCommands(rootMainViewModel);
            }
        }

        /// <summary>
        /// Метод инициализации команд
        /// </summary>
        private void InitializeCommands(RSLoggerMenuMainVM rsloggerMainVM)
        {
            CancelAlarmSignalizationCommand = new RelayCommand(o =>
            {
                // Each command checks its delegate when it runs, so a delegate assigned on the
                // root after construction is still used, and an unassigned one makes the command
                // do nothing.
                if (rsloggerMainVM.CancelAlarmSignalizationDelegate != null)
                {
                    rsloggerMainVM.CancelAlarmSignalizationDelegate();
                }
            });

            ResetMinMaxCommand = new RelayCommand(o =>
            {
                if (rsloggerMainVM.ResetMinMaxDelegate != null)
                {
                    rsloggerMainVM.ResetMinMaxDelegate();
                }
            });
        }

        public bool DisplayIsSwitchedOn
        {
            get
            {
                return ConfData.DisplayIsSwitchedOn;
            }
            set
            {
                if (ConfData.DisplayIsSwitchedOn == value)
                {
                    return;
                }

                ConfData.DisplayIsSwitchedOn = value;
                OnPropertyChanged("DisplayIsSwitchedOn");

                // Every availability flag below includes DisplayIsSwitchedOn, so they are
                // re-raised here; otherwise bound controls would keep their old state.
                UpdateRelatedDisplayQuantityInfoProperties();
            }
        }

        public string ShowVoltageSettingDescription
        {
            get
            {
                // RSLOGGER_CO_2_EE gets its own description text; every other kind gets the
                // generic one.
                return ((RSLoggerDeviceType)ConfData.Kind).Equals(RSLoggerDeviceType.RSLOGGER_CO_2_EE)
                    ? Resources.StrLocal.ShowVoltageSettingDescriptionCO2
                    : Resources.StrLocal.ShowVoltageSettingDescription;
            }
        }

        public bool DewPointAvailable
        {
            get
            {
                return devicesWithDewPoint.Contains((RSLoggerDeviceType)ConfData.Kind) && ConfData.DisplayIsSwitchedOn;
            }
        }

        public bool DifferenceAvailable
        {
            get
            {
                return devicesWithDifference.Contains((RSLoggerDeviceType)ConfData.Kind) && ConfData.DisplayIsSwitchedOn;   
            }
        }

        public bool BinarAvailable
        {
            get
            {
                return ConfData.Kind == (int)RSLoggerDeviceType.RSLOGGER_AIR_BINAR && ConfData.DisplayIsSwitchedOn;
            }
        }

        public bool VoltageAvailable
        {
            get
            {
                return devicesWithVoltage.Contains((RSLoggerDeviceType)ConfData.Kind) && ConfData.DisplayIsSwitchedOn;
            }
        }


        void UpdateRelatedDisplayQuantityInfoProperties()
        {
            OnPropertyChanged("DewPointAvailable");
            OnPropertyChanged("DifferenceAvailable");
            OnPropertyChanged("BinarAvailable");
            OnPropertyChanged("VoltageAvailable");

            OnPropertyChanged("ResetMinMaxByMagnetVisible");
        }


        public bool ResetMinMaxByMagnetVisible
        {
            get
            {
                // The first two firmware bytes are read as an Int16 in machine byte order. On a
                // little-endian machine, bytes 0x14, 0x01 give 0x0114 (276), the lowest value that
                // shows the option. Counter devices never show it.
                return ConfData.Kind != (int)RSLoggerDeviceType.RSLOGGER_COUNTER &&
                       BitConverter.ToInt16(ConfData.Firmware.Data, 0) >= 0x0114 &&
                       ConfData.DisplayIsSwitchedOn;
            }
        }



        public bool ResetMinMaxByMagnet
        {
            get
            {
                return ConfData.MinMaxResetByMagnet;
            }
            set
            {
                // The cases run from most to least specific. With both switches set, the
                // all-references message is used; with only SwitchOnByMagnet set, the OnRef
                // message is used.
                if (value && ConfData.SwitchOnByMagnet && ConfData.SwitchOffByMagnet)
                {
                    ShowConflictDialog(Resources.StrLocal.MagnetConflictDialogMinMaxResetTitle,
                                       Resources.StrLocal.MagnetConflictDialogMinMaxResetAllRefMessage,
                                       Resources.StrLocal.MagnetConflictDialogMinMaxResetAllRefQuestion);
                }
                else if (value && ConfData.SwitchOnByMagnet)
                {
                    ShowConflictDialog(Resources.StrLocal.MagnetConflictDialogMinMaxResetTitle,
                                       Resources.StrLocal.MagnetConflictDialogMinMaxResetOnRefMessage,
                                       Resources.StrLocal.MagnetConflictDialogMinMaxResetOnRefQuestion);
                }
                else if (value && ConfData.SwitchOffByMagnet)
                {
                    ShowConflictDialog(Resources.StrLocal.MagnetConflictDialogMinMaxResetTitle,
                                       Resources.StrLocal.MagnetConflictDialogMinMaxResetOffRefMessage,
                                       Resources.StrLocal.MagnetConflictDialogMinMaxResetOffRefQuestion);
                }
                else
                {
                    // Turning the reset off, or on when there is no conflict, is stored directly.
                    ConfData.MinMaxResetByMagnet = value;
                }
                // Raised on every path, so the control shows the stored value again when a
                // conflict leaves it unchanged.
                OnPropertyChanged("ResetMinMaxByMagnet");
            }
        }

        void ConflictDialogYesAction()
        {
            // Both magnet switches are cleared whichever one caused the conflict, and then the
            // reset is stored. Only ResetMinMaxByMagnet is re-raised from this view model.
            ConfData.SwitchOnByMagnet = false;
            ConfData.SwitchOffByMagnet = false;
            ConfData.MinMaxResetByMagnet = true;

            OnPropertyChanged("ResetMinMaxByMagnet");
        }

        private void ShowConflictDialog(string aTitle, string aMessage, string aQuestion)
        {
            // The view is queued on MainDispatcher and IsModalView is set at once; choosing Yes in
            // the dialog runs ConflictDialogYesAction.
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
