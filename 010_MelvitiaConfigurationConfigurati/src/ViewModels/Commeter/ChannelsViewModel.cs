/*
 * Builds the list of channel view models shown on the Commeter channels page. It creates one entry
 * per channel of the configuration, in the configuration's order. Each entry gets its channel, the
 * whole configuration and the root view model.
 */
using Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter.ChannelViewModels;
using Melvitia.Configuration.Types.Commeter;
using System.Collections.ObjectModel;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    public class ChannelsViewModel : CommeterConfCommonVM
    {
        private ObservableCollection<ChannelViewModel> channels;
        public ObservableCollection<ChannelViewModel> Channels
        {
            get { return channels; }
            set { channels = value; }
        }

        public ChannelsViewModel(CommeterMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            channels = new ObservableCollection<ChannelViewModel>();

            // The view model type is chosen per channel: pressureOrTemperature inputs get the
            // pressure variant and every other input type gets the common one. The list is built
            // once here, so channels added to the configuration later do not appear.
            foreach (ChannelCommeter ch in ConfData.Channels)
            {
                if(ch.InputType == InputTypeEnum.pressureOrTemperature)
                {
                    channels.Add(new PressureChannelViewModel(ch, ConfData, RootMainViewModel));
                }
                else
                {
                    channels.Add(new CommonChannelViewModel(ch, ConfData, RootMainViewModel));
                }
            }
        }
    }
}
