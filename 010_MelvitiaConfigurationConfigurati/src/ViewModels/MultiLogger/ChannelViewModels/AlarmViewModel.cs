/*
 * Binds one alarm of a Multilogger channel, chosen by its index. It keeps the configuration, the
 * channel and the editor root for the view.
 */
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.ChannelViewModels
{
    /// <summary>
    /// One of the two alarms of a Multilogger channel.
    /// </summary>
    public class AlarmViewModel : ViewModelBase
    {
        public ConfigurationMultiLogger DataML { get; private set; }
        public ChannelMultilogger ChannelData { get; private set; }
        public int AlarmIndex { get; private set; }
        /// <summary>
        /// The alarm is read from the channel on each access, so it follows a replaced Alarms
        /// array. AlarmIndex must be within that array's length.
        /// </summary>
        public AlarmMultilogger Alarm { get { return ChannelData.Alarms[AlarmIndex]; } }
        public MultiLoggerMenuMainVM RootMainViewModel { get; private set; }

        public AlarmViewModel(ConfigurationMultiLogger dataML, ChannelMultilogger channelData, int alarmIndex, MultiLoggerMenuMainVM rootMainViewModel)
        {
            DataML = dataML;
            ChannelData = channelData;
            AlarmIndex = alarmIndex;
            RootMainViewModel = rootMainViewModel;
        }
    }
}
