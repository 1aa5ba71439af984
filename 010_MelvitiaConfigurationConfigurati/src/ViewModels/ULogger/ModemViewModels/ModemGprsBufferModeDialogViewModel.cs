/*
 * View model for a modal dialog whose OK and Cancel buttons call actions supplied by the caller,
 * plus a toggle for a help text panel. The help panel starts collapsed. Each run of
 * HelpDescriptionCommand flips its visibility and raises PropertyChanged so the view re-reads it.
 * The dialog never closes itself; closing is left to the supplied actions.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    class ModemGprsBufferModeDialogViewModel : ViewModelBase
    {
        public ICommand OkCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        public ICommand HelpDescriptionCommand { get; private set; }

        private Action okAction;
        private Action cancelAction;

        private Visibility helpDescriptionVisibility;
        public Visibility HelpDescriptionVisibility
        {
            get
            {
                return this.helpDescriptionVisibility;
            }
        }

        private void HelpDescription()
        {
            // Writes the backing field directly because the property has no setter, so the
            // explicit notification on the next line is what refreshes the binding.
            this.helpDescriptionVisibility = this.helpDescriptionVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            this.OnPropertyChanged("HelpDescriptionVisibility");
        }

        private void InitializeCommands()
        {
            // The lambdas read the fields when the command runs, so a null action passed to the
            // constructor throws a NullReferenceException only when that button is pressed.
            this.OkCommand = new RelayCommand((o) => this.okAction());
            this.CancelCommand = new RelayCommand((o) => this.cancelAction());
            this.HelpDescriptionCommand = new RelayCommand(o => this.HelpDescription());
        }

        public ModemGprsBufferModeDialogViewModel(Action aOkAction, Action aCancelAction)
        {
            this.okAction = aOkAction;
            this.cancelAction = aCancelAction;

            this.helpDescriptionVisibility = Visibility.Collapsed;
            this.InitializeCommands();
        }

    }
}
