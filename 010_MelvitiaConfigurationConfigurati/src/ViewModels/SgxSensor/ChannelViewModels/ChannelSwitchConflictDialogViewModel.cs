/*
 * Backs a one-button dialog whose OK command clears IsModalView on the channel's root view model,
 * which closes the modal view currently shown.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels
{
    public class ChannelSwitchConflictDialogViewModel : ViewModelBase
    {
        public ICommand OkCommand { get; private set; }

        public ChannelSwitchConflictDialogViewModel(ChannelViewModel aChanViewModel)
        {
            OkCommand = new RelayCommand((o) => aChanViewModel.RootMainViewModel.IsModalView = false);
        }
    }
}
