/*
 * Base for the view models of Commeter channel rows. It holds the channel's settings, the whole
 * Commeter configuration and the editor root, all set once in the constructor. Subclasses differ
 * only by their type.
 */
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter.ChannelViewModels
{
    /// <summary>
    /// One channel of the Commeter channels page.
    /// </summary>
    public abstract class ChannelViewModel : Melvitia.GUICompoment.MVVMCommon.ModelBase
    {
        public ConfigurationCommeter Conf { get; private set; }

        public ChannelCommeter ChanConf { get; private set; }

        public ConfMenuMainVM RootMainViewModel { get; private set; }

        public ChannelViewModel(ChannelCommeter aChanConf,
                        ConfigurationCommeter aConf,
                        ConfMenuMainVM aRootMainViewModel)
        {
            ChanConf = aChanConf;
            Conf = aConf;
            RootMainViewModel = aRootMainViewModel;
        }
    }
}
