/*
 * Binds the device terminal's keypad switch. The new value is written into DataUL at once, then
 * DataUL.FuncIsEditMode either keeps it and raises a change notification, or puts the old value
 * back.
 */
using System;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    /*The KeypadEnabled property for switch keypad input of app*/
    public class GeneralAdvancedKeypadViewModel: ULoggerConfCommonVM
    {

        #region BindingProperties

        public Boolean KeypadEnabled
        {
            get { return DataUL.DeviceTerminal.KeypadEnabled; }
            set
            {
                if (DataUL.DeviceTerminal.KeypadEnabled != value)
                {
                    Boolean oldValue = DataUL.DeviceTerminal.KeypadEnabled;
                    var del = DataUL.FuncIsEditMode;
                    // The edit-mode delegate is bypassed only for this assignment and restored
                    // before the real check is called.
                    DataUL.FuncIsEditMode = (a, b) => a();
                    DataUL.DeviceTerminal.KeypadEnabled = value;
                    DataUL.FuncIsEditMode = del;
                    DataUL.FuncIsEditMode(() => { OnPropertyChanged(nameof(KeypadEnabled)); },
                    () =>
                    {
                        // Undo path: writes the saved value back under the same bypass and
                        // notifies so the switch reverts on screen.
                        DataUL.FuncIsEditMode = (a, b) => a();
                        DataUL.DeviceTerminal.KeypadEnabled = oldValue;
                        DataUL.FuncIsEditMode = del;
                        OnPropertyChanged(nameof(KeypadEnabled));
                    });
                    
                }
            }
        }

        #endregion

        public GeneralAdvancedKeypadViewModel(ULoggerMenuMainVM rootMainVM) : base(rootMainVM) {}
    }
}
