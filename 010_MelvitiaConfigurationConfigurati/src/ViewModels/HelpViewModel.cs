/*
 * Wraps an optional callback in an OK command for a help dialog. Running the command invokes the
 * callback if one was given and otherwise does nothing.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public class HelpViewModel
    {
        public ICommand OkCommand { get; private set; }

        public HelpViewModel(Action aOkAction)
        {
            OkCommand = new RelayCommand(o =>
                {
                    if (aOkAction != null)
                        aOkAction();
                });
        }
    }
}
