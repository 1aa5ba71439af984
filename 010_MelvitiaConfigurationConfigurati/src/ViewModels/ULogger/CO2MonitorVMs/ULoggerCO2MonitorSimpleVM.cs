using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs
{
    /// <summary>
    /// Simple view of the CO2 monitor: its general and alarm settings on one page.
    /// </summary>
    public class ULoggerCO2MonitorSimpleVM : ULoggerConfCommonVM
    {
        public AlarmSettingsVM AlarmSettings { get; private set; }
        public GeneralVM General { get; private set; }

        public ULoggerCO2MonitorSimpleVM(ULoggerMenuMainVM rootMainViewModel, AlarmSettingsVM alarmSettings, GeneralVM general) : base(rootMainViewModel)
        {
            AlarmSettings = alarmSettings;
            General = general;
        }
    }
}
