using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ChannelViewModels
{
    /// <summary>
    /// A measured channel (analog, temperature, humidity and the like).
    /// </summary>
    public class CommonChannelViewModel : ChannelViewModel
    {
        public CommonChannelViewModel(ChannelULogger chanConf, ConfigurationULogger conf, ConfMenuMainVM rootMainViewModel, ChannelsViewModel parent)
            : base(chanConf, conf, rootMainViewModel, parent)
        {
        }
    }
}
