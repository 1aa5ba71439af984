/*
 * Backs the energy tab. It shows battery figures from ConfData as formatted text and exposes the
 * low power consumption switch, which is offered only for certain device kinds at or above a
 * firmware threshold. Turning low power on while ConfData.RecordInterval is below 60 is not stored
 * at once; a LowPowerAndRecordIntervalDialogViewModel is shown in a modal view, and only its Ok
 * result raises the interval to 60 and enables low power.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System;

    using RSLoggerDeviceType = Melvitia.Types.RSLoggers;
    using RelayCommand = Melvitia.GUICompoment.MVVMCommon.RelayCommand;

    using EnergyLowPowerDialogView = Melvitia.Configuration.ConfigurationGUI.Views.RSLogger.EnergyLowPowerDialogView;
    using MagnetConflictDialog = Melvitia.Configuration.ConfigurationGUI.Views.RSLogger.MagnetConflictDialog;

    using DELEGATE_VOID = System.Action;

    /// <summary>
    /// Класс модели представления для вкладки Энергия
    /// </summary>
    public class EnergyViewModel : RSLoggerConfCommonVM
    {
        /// <summary>
        /// Низкое энерогопотребление
        /// </summary>
        public bool LowPowerConsumption
        {
            get
            {
                return ConfData.LowPowerConsumption;
            }
            set
            {
                // Every write goes through the verification method, which may hand the change to a
                // dialog.
                LowPowerConsumptionSetterWithRecordIntervalVerification(value);
            }
        }

        public bool LowPowerConsumptionAvailable
        {
            get
            {
                return IsLowPowerConsumptionAvailable();
            }
        }

        public string DateOfProductionInfo
        {
            get
            {
                // Uses the value's own default ToString formatting.
                return ConfData.BatteryDateOfReplace.ToString();
            }
        }

        public string BatteryNominalCapacityInfo
        {
            get
            {
                // F0 rounds to a whole number; for example, 1234.6 gives "1235 mAh".
                return ConfData.BatteryCapacityNominal.ToString("F0") + " mAh";
            }
        }

        public string BatteryActualCapacityInfo
        {
            get
            {
                return ConfData.BatteryCapacityActual.ToString("F0") + " mAh";
            }
        }

        public string BatteryActualCapacityPercInfo
        {
            get
            {
                return ConfData.BatteryCapacityActualPercent.ToString("F0") + " %";
            }
        }

        public EnergyViewModel(RSLoggerMenuMainVM rootMainVM)
            : base(rootMainVM)
        {
            
        }

        private bool IsLowPowerConsumptionAvailable()
        {
            // The firmware version is the first two bytes of Firmware.Data read as an Int16 in
            // machine byte order, compared below against a minimum for each kind.
            var firmwareVersion = BitConverter.ToInt16(ConfData.Firmware.Data, 0);

            switch ((RSLoggerDeviceType)ConfData.Kind)
            {
                case RSLoggerDeviceType.RSLOGGER_TH_P_LEGACY:
                case RSLoggerDeviceType.RSLOGGER_DEW_POINT_LEGACY:
                    return (firmwareVersion >= 0x0215 ? true : false);              //533
                case RSLoggerDeviceType.RSLOGGER_DEW_POINT_R:
                case RSLoggerDeviceType.RSLOGGER_DEW_POINT_VC:
                case RSLoggerDeviceType.RSLOGGER_DEW_POINT_RT:
                case RSLoggerDeviceType.RSLOGGER_CO_2_R:
                    return (firmwareVersion >= 0x0115 ? true : false);              //277
                // Kinds not listed never offer low power.
                default:
                    return false;
            }
        }

        private void LowPowerConsumptionSetterWithRecordIntervalVerification(bool aValue)
        {
            if (aValue)
            {
                // At 60 or above the value is stored directly, so 30 opens the dialog and 60 does
                // not.
                if (ConfData.RecordInterval < 60)
                {
                    RootMainViewModel.MainDispatcher.BeginInvoke(new DELEGATE_VOID(() =>
                    {
                        // A new dialog view model and event subscription are created for each
                        // request; its Ok or Cancel command raises DialogReturnEvent.
                        var energyLowPowerDialogViewModel = new LowPowerAndRecordIntervalDialogViewModel(this);
                        energyLowPowerDialogViewModel.DialogReturnEvent += energyLowPowerDialogViewModel_DialogReturnEvent;
                        
                        RootMainViewModel.ModalView = new EnergyLowPowerDialogView
                        {
                            DataContext = energyLowPowerDialogViewModel
                        };
                    }));

                    RootMainViewModel.IsModalView = true;
                }
                else
                {
                    ConfData.LowPowerConsumption = aValue;
                    OnPropertyChanged("LowPowerConsumption");
                }
            }
            else
            {
                ConfData.LowPowerConsumption = aValue;
                OnPropertyChanged("LowPowerConsumption");
            }
        }

        private void energyLowPowerDialogViewModel_DialogReturnEvent(object sender, DialogReturnEventArgs e)
        {
            // Cancel returns false and leaves both settings as they were. Ok sets the interval to
            // 60 first, so the stored pair passes the check in the setter.
            if (e.ReturnValue)
            {
                ConfData.RecordInterval = 60;
                ConfData.LowPowerConsumption = true;
                OnPropertyChanged("LowPowerConsumption");
            }
        }
    }
}
