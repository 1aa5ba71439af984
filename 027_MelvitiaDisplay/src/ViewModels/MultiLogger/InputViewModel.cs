/*
 * One input of a Multilogger on the display: the view models of its shown channels, or, for a null
 * input, of the shown calculated channels. Each reading goes to the channels (value texts, alarm
 * flags) and to the charts. The channel collection is built on the UI dispatcher because views bind
 * to it.
 */
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.Display.Models;
using Melvitia.Display.Models.MultiLogger;
using Melvitia.Display.MultiLoggers;
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace Melvitia.Display.ViewModels.MultiLogger
{
    /// <summary>
    /// The channel set is fixed in the constructor. A configuration change needs a new instance.
    /// </summary>
    public class InputViewModel : SharedPropertiesViewModel
    {
        /// <summary>
        /// Re-raises the erase request of any of its channels, keeping the channel as the sender.
        /// </summary>
        public event EventHandler<EraseMinMaxValuesEventArgs> EraseMinMaxValuesEvent;

        /// <summary>Input configuration; null for the view of the calculated channels.</summary>
        public DeviceInput InputData { get; private set; }
        public DeviceDisplaySettingsModel DeviceSettings { get; private set; }

        ObservableCollection<ChannelViewModel> channels = new ObservableCollection<ChannelViewModel>();
        public ObservableCollection<ChannelViewModel> Channels { get { return channels; } }

        bool isDashBoardTile;
        public bool IsDashBoardTile
        {
            get { return isDashBoardTile; }
            // The setter raises the change and pushes the value to each channel even when the
            // value is unchanged.
            set
            {
                isDashBoardTile = value;
                OnPropertyChanged("IsDashBoardTile");
                foreach (ChannelViewModel channel in channels)
                    channel.IsDashBoardTile = value;
            }
        }

        public InputViewModel(Dispatcher aMainDispatcher, DisplayModel aDisplayModel, GraphViewModel aGraphViewModel,
                              DeviceDisplaySettingsModel aDeviceSettings, DeviceInput aInputData, MultiLoggerMinMaxTimeMarksModel aMinMaxTimeMarks)
            : base(aMainDispatcher, aDisplayModel, aGraphViewModel)
        {
            InputData = aInputData;
            DeviceSettings = aDeviceSettings;
            // The cast throws if the device settings hold another configuration type.
            ConfigurationMultiLogger conf = (ConfigurationMultiLogger)aDeviceSettings.Configuration;
            foreach (ChannelMultilogger channelConf in conf.Channels)
            {
                bool calculated = ConfUtils.IsMultiloggerChannelCalculated(channelConf.Type.DataValue);
                // A null input takes only calculated channels. A real input takes only
                // non-calculated channels with its input number. For example, with input 2, a
                // calculated channel on input 2 is left out.
                bool belongs = InputData == null ? calculated : !calculated && channelConf.Input == InputData.Number;
                // The channel must also be in the device's list of displayed channels.
                if (!belongs || !DeviceSettings.Channels.Contains(channelConf.Number))
                    continue;

                ChannelViewModel channel = new ChannelViewModel(aMainDispatcher, aDisplayModel, aGraphViewModel, aDeviceSettings, channelConf,
                    aMinMaxTimeMarks.GetMinMaxTimeMarks(channelConf.Number));
                // The handler checks the event on every raise, so subscribers added after
                // construction still receive requests.
                channel.EraseMinMaxValuesEvent += delegate(object sender, EraseMinMaxValuesEventArgs e)
                {
                    if (EraseMinMaxValuesEvent != null)
                        EraseMinMaxValuesEvent(sender, e);
                };
                // The initial chart visibility comes from the saved list of channels shown in the
                // chart.
                channel.SetGraphItemVisibility(DeviceSettings.ChannelsIsVisibleGraph.Contains(channelConf.Number));
                channels.Add(channel);
            }
        }

        /// <summary>
        /// Passes the channel's actual/min/max values and its two alarm bits to each channel, then
        /// the value to the charts.
        /// </summary>
        internal void NewDisplayData(MeassuredData data)
        {
            foreach (ChannelViewModel channel in channels)
            {
                // Channel numbers start at 1 and the value and alarm arrays at 0, so channel 1
                // reads ChannelValues[0] and alarm bit 0.
                int index = channel.ChannelData.Number - 1;
                ChannelValue value = data.ChannelValues[index];
                bool isAlarm1 = data.IsAlarm1(index);
                bool isAlarm2 = data.IsAlarm2(index);
                // The channel view is updated before the chart, each with the same time and alarm
                // bits.
                channel.NewDisplayData(value, data.Time, isAlarm1, isAlarm2);
                GraphViewModel.NewData(InputData, channel, data.Time, value, isAlarm1, isAlarm2);
            }
        }

        internal void SetDashBoardTiles()
        {
            IsDashBoardTile = true;
        }

        internal void SetDashBoardLines()
        {
            // The lines layout turns off tiles and removes every channel from the chart. The
            // graphs layout below turns off tiles and shows them all.
            IsDashBoardTile = false;
            foreach (ChannelViewModel channel in channels)
                channel.SetGraphItemVisibility(false);
        }

        internal void SetDashBoardGraphs()
        {
            IsDashBoardTile = false;
            foreach (ChannelViewModel channel in channels)
                channel.SetGraphItemVisibility(true);
        }

        internal void Refresh()
        {
            foreach (ChannelViewModel channel in channels)
                channel.Refresh();
        }

        public override void Dispose()
        {
            // The channels are disposed but stay in the collection.
            foreach (ChannelViewModel channel in channels)
                channel.Dispose();
        }
    }
}
