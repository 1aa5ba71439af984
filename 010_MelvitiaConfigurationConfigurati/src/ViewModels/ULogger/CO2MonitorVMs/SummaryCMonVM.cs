using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs
{
    /// <summary>
    /// CO2 monitor summary page: the configuration read through DataUL and the alarm settings.
    /// </summary>
    public class SummaryCMonVM : ULoggerConfCommonVM
    {
        public AlarmSettingsVM AlarmSettings { get; private set; }

        public SummaryCMonVM(ULoggerMenuMainVM rootMainViewModel, AlarmSettingsVM alarmSettings) : base(rootMainViewModel)
        {
            AlarmSettings = alarmSettings;
        }
    }
}
