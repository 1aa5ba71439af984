/*
 * View model for a help dialog with a single OK button, whose command invokes the action handed to
 * the constructor. Closing the dialog or any other response is left to that action.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    class ModemGprsRemoveNotSentMessageHelpDlgViewModel : ViewModelBase
    {
        public ICommand OkCommand { get; private set; }

        private Action okAction;

        private void InitializeCommands()
        {
            this.OkCommand = new RelayCommand((o) => this.okAction());
        }

        public ModemGprsRemoveNotSentMessageHelpDlgViewModel(Action aOkAction)
        {
            this.okAction = aOkAction;
            this.InitializeCommands();
        }
    }
}
