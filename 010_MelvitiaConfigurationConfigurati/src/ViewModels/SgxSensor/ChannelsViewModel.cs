/*
 * Builds the channel list once in the constructor: one view model per configured channel, in
 * DataSgx order, chosen by channel type.
 */
using System.Collections.ObjectModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor.ChannelViewModels;
using Melvitia.Configuration.Types.SgxSensor;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.SgxSensor
{
    /// <summary>
    /// Channels page: a view model for each channel of the sensor, the switch output as a binary channel.
    /// </summary>
    public class ChannelsViewModel : SgxSensorConfCommonVM
    {
        public ObservableCollection<ChannelViewModel> Channels { get; private set; }

        public ChannelsViewModel(SgxSensorMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            Channels = new ObservableCollection<ChannelViewModel>();
            foreach (ChannelSgxSensor channel in DataSgx.Channels)
            {
                // Only the binar type gets BinarChannelViewModel; every other type uses the plain
                // ChannelViewModel, and all get this page as their parent.
                if (channel.Type == SgxSensorChannelTypeEnum.binar)
                    Channels.Add(new BinarChannelViewModel(channel, DataSgx, RootMainViewModel, this));
                else
                    Channels.Add(new ChannelViewModel(channel, DataSgx, RootMainViewModel, this));
            }
        }
    }
}
