/*
 * Builds the channel list for the channels tab. The constructor walks every channel in the shared
 * ConfData and wraps each one in a channel view model chosen by its input type; for analog-like
 * inputs the device kind and the ExternalProbe flag also decide. The collection is filled once, in
 * the order of ConfData.Channels, and is not rebuilt when ConfData changes later. A channel whose
 * input type has no case below gets no view model, so it is missing from the list.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System.Collections.ObjectModel;

    using ConfigurationTypes = Melvitia.Configuration.Types;
    using ConfigurationRSLogger = Melvitia.Configuration.Types.RSLogger.ConfigurationRSLogger;
    using ChannelRSLogger = Melvitia.Configuration.Types.RSLogger.ChannelRSLogger;
    using Channel = Melvitia.Configuration.Types.RSLogger.ChannelRSLogger;
    using InputTypeEnum = Melvitia.Configuration.Types.RSLogger.InputTypeEnum;
    using RSLoggerDeviceType = Melvitia.Types.RSLoggers;

    public class ChannelsViewModel : RSLoggerConfCommonVM
    {
        private ObservableCollection<ChannelViewModels.ChannelViewModel> channels;
        public ObservableCollection<ChannelViewModels.ChannelViewModel> Channels
        {
            get
            {
                return channels;
            }
            set
            {
                channels = value;
            }
        }
        public ChannelsViewModel(RSLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            channels = new ObservableCollection<ChannelViewModels.ChannelViewModel>();
            
            // Each wrapper receives the channel, the whole configuration and the root view model,
            // so it can reach shared settings beyond its own channel.
            foreach (ChannelRSLogger channel in ConfData.Channels)
            {
                switch (channel.InputType)
                {
                    case InputTypeEnum.ANALOG_OLD:
                    case InputTypeEnum.ANALOG:
                    case InputTypeEnum.RND:
                        // On a counter device even analog, old analog and RND inputs get the
                        // counter view model, and ExternalProbe is not looked at. For example, an
                        // ANALOG channel on RSLOGGER_COUNTER becomes a CounterChannelViewModel.
                        if (ConfData.Kind == (int)RSLoggerDeviceType.RSLOGGER_COUNTER)
                        {
                            channels.Add(new ChannelViewModels.CounterChannelViewModel(channel, ConfData, RootMainViewModel));
                            break;
                        }
                        else
                        {
                            // On any other device kind the ExternalProbe flag chooses the probe
                            // view model over the common one.
                            if (channel.ExternalProbe)
                            {
                                channels.Add(new ChannelViewModels.ProbeChannelViewModel(channel, ConfData, RootMainViewModel));
                            }
                            else
                            {
                                channels.Add(new ChannelViewModels.CommonChannelViewModel(channel, ConfData, RootMainViewModel));
                            }
                            break;
                        }
                    case InputTypeEnum.VOLTAGE:
                        channels.Add(new ChannelViewModels.VoltageChannelViewModel(channel, ConfData, RootMainViewModel));
                        break;
                    case InputTypeEnum.BINAR:
                        channels.Add(new ChannelViewModels.BinarChannelViewModel(channel, ConfData, RootMainViewModel));
                        break;
                    case InputTypeEnum.COUNTER:
                    case InputTypeEnum.COUNTER2:
                        channels.Add(new ChannelViewModels.CounterChannelViewModel(channel, ConfData, RootMainViewModel));
                        break;
                    // Both PT100 variants use the common view model, the same one an analog
                    // channel without an external probe gets.
                    case InputTypeEnum.PT100_1K:
                    case InputTypeEnum.PT100:
                        channels.Add(new ChannelViewModels.CommonChannelViewModel(channel, ConfData, RootMainViewModel));
                        break;
                }

            }
        }
    }
}
