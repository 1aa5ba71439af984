/*
 * Dialog model for entering a new menu PIN twice. The two nullable entries feed IsPINsSame, which
 * gates the OK command. OK stores the PIN in the parent's DataML, turns on screen PIN protection
 * and closes the modal view. Cancel only closes it.
 */
using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;

#nullable enable

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.SecurityViewModels
{
    //----------------------------------------------------------------------------------------
    internal class NewPIN1DialViewModel : ViewModelBase
    {
        private ushort? pin = null;
        private ushort? confirmPIN = null;
        private readonly SecurityGeneralViewModel parent;
        /// <summary>
        /// Each setter also raises IsPINsSame, since that value depends on both entries.
        /// </summary>
        public ushort? PIN
        {
            get { return pin; }
            set {
                pin = value;
                OnPropertyChanged(nameof(PIN));
                OnPropertyChanged(nameof(IsPINsSame));
            }
        }

        //------------------------------------------------------------------------------------
        public ushort? ConfirmPIN
        {
            get { return confirmPIN; }
            set
            {
                confirmPIN = value;
                OnPropertyChanged(nameof(ConfirmPIN));
                OnPropertyChanged(nameof(IsPINsSame));
            }
        }
        //------------------------------------------------------------------------------------
        public bool IsPINsSame
        {
            // False while either entry is empty. For example, PIN 1234 with ConfirmPIN 1234 gives
            // true, while ConfirmPIN null or 1243 gives false.
            get
            {
                bool res = false;
                if (PIN != null)
                {
                    if (ConfirmPIN != null)
                    {
                        res = PIN.Value == ConfirmPIN.Value;
                    }
                }
                return res;
            }
        }

        //------------------------------------------------------------------------------------
        public NewPIN1DialViewModel(SecurityGeneralViewModel parent)
        {
            this.parent = parent;
            initCommads();
        }

        //------------------------------------------------------------------------------------
        public ICommand CancelCommand { get; private set; }

        //------------------------------------------------------------------------------------
        public ICommand OkCommand { get; private set; }

        //------------------------------------------------------------------------------------
        private void initCommads()
        {
            // Closes the dialog without writing to DataML, so protection stays as it was before
            // the dialog opened.
            CancelCommand = new RelayCommand(o =>
            {
                parent.RootMainViewModel.IsModalView = false;
            });

            // The second lambda is the can-execute check, so OK is enabled only once both entries
            // match. The body checks again before reading PIN.Value.
            OkCommand = new RelayCommand(o =>
            {
                if (IsPINsSame)
                {
                    parent.DataML.MenuPIN = PIN.Value;

                    // Экран охраняется PIN-кодом
                    parent.DataML.DeviceConfPINProtection = true;
                    parent.RootMainViewModel.IsModalView = false;
                    // Raised on the parent because the flag was written straight to DataML,
                    // bypassing the parent's own setter, so the bound switch would not otherwise
                    // refresh.
                    parent.OnPropertyChanged(nameof(parent.DeviceConfPINProtection));
                }
            }, o => IsPINsSame);
        }
    }
}
