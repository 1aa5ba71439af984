/*
 * Backs the SIM settings page of the modem configuration. PINSettingsAvailable is true when the
 * firmware flag IsFwLess96 is set or the modem uses a SIM. The constructor subscribes to the
 * modem's property changes so this value is refreshed when UseSIM changes. A relay command flips
 * whether the PIN is masked and refreshes the button label that depends on it.
 */
using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    /// <summary>
    /// ViewModel for general (SIM settings) modem configuration.
    /// </summary>
    public class ModemGeneralViewModel : ULoggerConfCommonVM
    {
        /// <summary>
        /// Starts true, so the PIN value is masked until the user toggles it.
        /// </summary>
        private bool isPasswordValueHidden = true;
        /// <summary>
        /// Gets the PINSettingsAvailable
        /// </summary>
        public bool PINSettingsAvailable => DataUL.IsFwLess96 || DataUL.Modem.UseSIM;

        /// <summary>
        /// Gets or sets the IsPasswordValueHidden
        /// </summary>
        public bool IsPasswordValueHidden
        {
            get => isPasswordValueHidden;
            set
            {
                // Setting the same value returns early, so no change notification is raised.
                if (isPasswordValueHidden == value)
                {
                    return;
                }
                isPasswordValueHidden = value;
                OnPropertyChanged(nameof(IsPasswordValueHidden));
            }
        }

        /// <summary>
        /// While the PIN is masked this returns the show string, otherwise the hide string.
        /// </summary>
        public string ShowHidePasswordButtonText => IsPasswordValueHidden ? Resources.StrLocal.SIMPINShowStr : Resources.StrLocal.SIMPINHideStr;

        public ICommand ShowHidePasswordValueCommand { get; private set; }
        private void ShowHidePasswordValue()
        {
            IsPasswordValueHidden = !isPasswordValueHidden;
            // The label is computed rather than stored, so it needs its own notification after the
            // flag flips.
            OnPropertyChanged(nameof(ShowHidePasswordButtonText));
        }

        private void InitializeCommands()
        {
            ShowHidePasswordValueCommand = new RelayCommand(o => ShowHidePasswordValue());
        }

        private void ModemPropEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only UseSIM changes affect PIN availability; other modem property changes are
            // ignored.
            if (e.PropertyName == nameof(DataUL.Modem.UseSIM))
            {
                OnPropertyChanged(nameof(PINSettingsAvailable));
            }
        }

        public ModemGeneralViewModel(ULoggerMenuMainVM aRootVM) : base(aRootVM)
        {
            InitializeCommands();
            // Without this subscription, PINSettingsAvailable would not be re-raised when UseSIM
            // changes.
            DataUL.Modem.PropertyChanged += ModemPropEventHandler;
        } // ModemGeneralViewModel(ULoggerMenuMainVM aRootVM)
    } // class ModemGeneralViewModel : ULoggerConfCommonVM
} // namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
