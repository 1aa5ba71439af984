/*
 * Backs the new-PIN dialog by holding two nullable PIN entries and deriving from them whether they
 * match. Both setters also announce IsPINsSame, because that value has no setter and would
 * otherwise never refresh. On confirm, the entry is written into the parent's DataML, the modal
 * view is closed, and the parent then announces DeactPINProtection.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.SecurityViewModels
{
    class NewPIN2DialViewModel : ViewModelBase
    {
        /// <summary>
        /// Null means the field is still empty.
        /// </summary>
        private ushort? pin;
        private ushort? confirmPIN;

        private SecurityGeneralViewModel parent;
        public ushort? PIN
        {
            get
            {
                return pin;
            }
            set
            {
                pin = value;
                OnPropertyChanged("PIN");
                OnPropertyChanged("IsPINsSame");
            }
        }

        public ushort? ConfirmPIN
        {
            get
            {
                return confirmPIN;
            }
            set
            {
                confirmPIN = value;
                OnPropertyChanged("ConfirmPIN");
                OnPropertyChanged("IsPINsSame");
            }
        }

        public bool IsPINsSame
        {
            get
            {
                bool result = false;
                if (PIN != null)
                {
                    if (ConfirmPIN != null)
                    {
                        // For example, 1234 and 1234 give true, 1234 and 4321 give false, and 0
                        // and 0 give true.
                        result = ((ushort)PIN == (ushort)ConfirmPIN);
                    }

                }
                return result;
            }
        }


        public NewPIN2DialViewModel(SecurityGeneralViewModel parent)
        {
            this.parent = parent;

            initCommads();
        }

        public ICommand CancelCommand { get; private set; }
        public ICommand OkCommand { get; private set; }

        private void initCommads()
        {
            this.CancelCommand = new RelayCommand(o =>
            {

                parent.RootMainViewModel.IsModalView = false;

            });

            // The canExecute predicate and the body test the same condition, so a direct Execute
            // call on mismatched entries does nothing.
            this.OkCommand = new RelayCommand(o =>
            {
                // Validation
                if (IsPINsSame)
                {
                    // IsPINsSame being true proves PIN is not null, so this cast cannot throw.
                    parent.DataML.DeactPIN = (ushort)PIN;
                    parent.DataML.DeactPINProtection = true;
                    parent.RootMainViewModel.IsModalView = false;

                    // This is raised after DataML is written, so the parent's bindings read the
                    // new value.
                    parent.OnPropertyChanged("DeactPINProtection");
                }
            }, o => IsPINsSame
             );

        }
    }
}
