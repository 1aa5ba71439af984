using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.AlarmViewModels
{
    /// <summary>
    /// Mute of the alarm signalling page, bound through DataUL.
    /// </summary>
    public class AlarmMuteOfSignalingViewModel : ULoggerConfCommonVM
    {
        public AlarmMuteOfSignalingViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
