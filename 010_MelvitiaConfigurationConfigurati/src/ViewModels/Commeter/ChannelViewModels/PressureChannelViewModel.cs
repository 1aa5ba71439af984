/*
 * Channel row for a pressure-or-temperature input. It passes its arguments to ChannelViewModel,
 * and its distinct type is what separates it from CommonChannelViewModel.
 */
using Melvitia.Configuration.Types.Commeter;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter.ChannelViewModels
{
    /// <summary>
    /// A Commeter pressure-or-temperature input channel.
    /// </summary>
    public class PressureChannelViewModel : ChannelViewModel
    {
        public PressureChannelViewModel(ChannelCommeter aChanConf,
                        ConfigurationCommeter aConf,
                        ConfMenuMainVM aRootMainViewModel)
            : base(aChanConf, aConf, aRootMainViewModel)
        { }
    }
}
