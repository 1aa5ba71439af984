/*
 * Backs the dialog shown when a channel cannot be switched off from recording. Its single OK
 * command closes the modal view by clearing IsModalView on the root view model, reached through
 * the channel view model passed in.
 */
using System.Windows.Input;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public class ChannelSwitchConflictDialogViewModel : ViewModelBase
    {
        public ICommand OkCommand { get; private set; }

        public ChannelSwitchConflictDialogViewModel(ChannelViewModel aChanViewModel)
        {
            OkCommand = new RelayCommand(o => aChanViewModel.RootMainViewModel.IsModalView = false);
        }
    }
}
