using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter.ChannelViewModels
{
    /// <summary>
    /// A Commeter channel whose input is not a pressure or temperature input.
    /// </summary>
    public class CommonChannelViewModel : ChannelViewModel
    {
        public CommonChannelViewModel(ChannelCommeter aChanConf,
                        ConfigurationCommeter aConf,
                        ConfMenuMainVM aRootMainViewModel)
            : base(aChanConf, aConf, aRootMainViewModel)
        { }
    }
}
