/*
 * Builds the online display screen for a multi-logger device. It adds a home tab and a tab with
 * the owner device's live display view, which opens selected. It then wires four actions of the
 * display controller's general view model to the owner MultiLoggerViewModel. Each action reads the
 * device configuration when it runs. If the matching PIN protection flag is true, it shows a PIN
 * dialog on the Display tab that runs the device action only after a correct PIN; otherwise it
 * calls the device action directly.
 */
#region Using directives

using Melvitia.Display.ViewModels.MultiLogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.MultiLoggers;
using Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.MultiLoggers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;

#endregion Using directives


namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels.MultiLoggers
{
    public class MultiLoggerDisplayViewModel : DisplayViewModel
    {
        #region Constructor

        /// <summary>
        /// Every cast here and in the delegates needs OwnerDeviceViewModel to be both an IDisplay
        /// and a MultiLoggerViewModel, with a ConfigurationMultiLogger as DeviceInfoData. Otherwise
        /// an InvalidCastException is thrown.
        /// </summary>
        public MultiLoggerDisplayViewModel(MultiLoggerViewModel multiLoggerViewModel)
            : base(multiLoggerViewModel)
        {
            this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Home, new HomePnl()) { HeaderTitle = "Online display home" });
            // The display tab is selected, so the live values show first instead of the home
            // panel.
            this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.Display, ((IDisplay)this.OwnerDeviceViewModel).DisplayController.View) { HeaderTitle = "Online display", IsSelected = true });

            #region Init commands

            // -------- GENERAL --------
            ((IDisplay)this.OwnerDeviceViewModel).DisplayController.GeneralViewModel.ResetMinMaxValuesDelegate = () =>
            {
                // Reset min/max is guarded by the deactivation PIN (PIN2). Any value other than
                // true on DeactPINProtection skips the dialog.
                if (((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeactPINProtection == true)
                {
                    TabItemViewModel desktopToEdit = this.GetDesktopByType(DesktopItemTypeEnum.Display);
                    // The dialog is attached to the Display tab. Its cancel callback does nothing,
                    // and the reset runs only from the correct-PIN callback.
                    desktopToEdit.Dialog = new PINDialogViewModel("PIN2 authentication", "Device has set PIN2 authentication.", ((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeactPIN, o1 => { return; }, o2 => ((MultiLoggerViewModel)this.OwnerDeviceViewModel).ResetMinMaxValues());
                }
                else
                    ((MultiLoggerViewModel)this.OwnerDeviceViewModel).ResetMinMaxValues();
            };
            ((IDisplay)this.OwnerDeviceViewModel).DisplayController.GeneralViewModel.ClearCounterDelegate = () =>
            {
                // Clearing the counter is the only action here checked against the configuration
                // PIN (MenuPIN, PIN1) instead of DeactPIN.
                if (((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeviceConfPINProtection == true)
                {
                    TabItemViewModel desktopToEdit = this.GetDesktopByType(DesktopItemTypeEnum.Display);
                    desktopToEdit.Dialog = new PINDialogViewModel("PIN1 authentication", "Device has set PIN1 authentication.", ((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).MenuPIN, o1 => { return; }, o2 => ((MultiLoggerViewModel)this.OwnerDeviceViewModel).ClearCounter());
                }
                else
                    ((MultiLoggerViewModel)this.OwnerDeviceViewModel).ClearCounter();
            };
            ((IDisplay)this.OwnerDeviceViewModel).DisplayController.GeneralViewModel.DeactivateMemoryAlarmDelegate = () =>
            {
                // Uses the same DeactPINProtection flag and DeactPIN value as reset min/max.
                if (((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeactPINProtection == true)
                {
                    TabItemViewModel desktopToEdit = this.GetDesktopByType(DesktopItemTypeEnum.Display);
                    desktopToEdit.Dialog = new PINDialogViewModel("PIN2 authentication", "Device has set PIN2 authentication.", ((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeactPIN, o1 => { return; }, o2 => ((MultiLoggerViewModel)this.OwnerDeviceViewModel).DeactivateMemoryAlarm());
                }
                else
                    ((MultiLoggerViewModel)this.OwnerDeviceViewModel).DeactivateMemoryAlarm();
            };
            ((IDisplay)this.OwnerDeviceViewModel).DisplayController.GeneralViewModel.MuteDelegate = () =>
            {
                // Mute shares the PIN2 gate. A new dialog is built on each call, so each mute
                // needs its own correct entry.
                if (((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeactPINProtection == true)
                {
                    TabItemViewModel desktopToEdit = this.GetDesktopByType(DesktopItemTypeEnum.Display);
                    desktopToEdit.Dialog = new PINDialogViewModel("PIN2 authentication", "Device has set PIN2 authentication.", ((ConfigurationMultiLogger)this.OwnerDeviceViewModel.DeviceInfoData).DeactPIN, o1 => { return; }, o2 => ((MultiLoggerViewModel)this.OwnerDeviceViewModel).Mute());
                }
                else
                    ((MultiLoggerViewModel)this.OwnerDeviceViewModel).Mute();
            };

            #endregion Init commands
        }

        #endregion Constructor
    }
}
