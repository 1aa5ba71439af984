/*
 * Thermocouple channel view model; it adds no state or behaviour, so only its type tells it apart.
 */
using Melvitia.Configuration.Types.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ChannelViewModels
{
    /// <summary>
    /// A thermocouple temperature channel.
    /// </summary>
    public class ThermocoupleChannelVM : ChannelViewModel
    {
        /// <summary>
        /// Passes all four arguments unchanged to ChannelViewModel, which starts the channel
        /// collapsed.
        /// </summary>
        public ThermocoupleChannelVM(ChannelULogger chanConf, ConfigurationULogger conf, ConfMenuMainVM rootMainViewModel, ChannelsViewModel parent)
            : base(chanConf, conf, rootMainViewModel, parent)
        {
        }
    }
}
