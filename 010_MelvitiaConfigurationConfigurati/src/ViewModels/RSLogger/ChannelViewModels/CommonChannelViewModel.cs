/*
 * Channel view model for input types with no extra settings. It adds nothing to ChannelViewModel
 * and only passes the configuration, the channel and the root view model to the base constructor.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public class CommonChannelViewModel : ChannelViewModel
    {
        public CommonChannelViewModel(ChannelRSLogger aChanConf, 
                        ConfigurationRSLogger aConf,
                        ConfMenuMainVM aRootMainViewModel) 
            : base(aChanConf, aConf, aRootMainViewModel)
        { }
    }
}
