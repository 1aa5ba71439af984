/*
 * Builds the channel list for the channels page. The constructor wraps each channel of the LoRa
 * configuration in a CommonChannelViewModel, passing it the configuration, the root view model and
 * this object, and collects the results in an observable collection that views bind to.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor.ChannelViewModels;
using Melvitia.Configuration.Types.LoraSensor;
using System.Collections.ObjectModel;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.LoraSensor
{
    public class ChannelsViewModel : LoraSensorConfCommonVM
    {
        private ObservableCollection<ChannelViewModel> channels;

        public ObservableCollection<ChannelViewModel> Channels
        {
            get { return channels; }
            set { channels = value; }
        }

        public ChannelsViewModel(LoraSensorMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            channels = new ObservableCollection<ChannelViewModel>();

            // Channel view models follow the order of DataLora.Channels, and every channel gets
            // the same CommonChannelViewModel type whatever its channel type.
            foreach (ChannelLoraSensor channel in this.DataLora.Channels)
            {
                channels.Add(new CommonChannelViewModel(channel, this.DataLora, this.RootMainViewModel, this));
            }
        }
    }
}
