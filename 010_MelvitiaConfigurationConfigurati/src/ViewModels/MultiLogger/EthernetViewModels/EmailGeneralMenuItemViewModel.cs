/*
 * A view model for the email general menu item that adds nothing of its own and passes the root
 * main view model to MultiLoggerConfCommonVM.
 */
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    class EmailGeneralMenuItemViewModel : MultiLoggerConfCommonVM
    {
        #region Constructor
        public EmailGeneralMenuItemViewModel(MultiLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
        }
        #endregion
    }
}
