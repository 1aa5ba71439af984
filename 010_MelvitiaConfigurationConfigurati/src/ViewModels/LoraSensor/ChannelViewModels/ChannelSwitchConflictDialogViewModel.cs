/*
 * Backs the dialog shown when the last recording channels can't be switched off; its only command
 * closes the modal by clearing IsModalView on the channel's root view model.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels
{
    public class ChannelSwitchConflictDialogViewModel: ViewModelBase
	{
		public ICommand OkCommand
		{
			get;
			private set;
		}

		public ChannelSwitchConflictDialogViewModel(ChannelViewModel aChanViewModel)
		{
			OkCommand = new RelayCommand(delegate
			{
				aChanViewModel.RootMainViewModel.IsModalView = false;
			});
		}		
	}
}
