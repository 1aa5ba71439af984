using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs
{
    /// <summary>
    /// CO2 monitor alarm settings page, bound through DataUL.
    /// </summary>
    public class AlarmSettingsVM : ULoggerConfCommonVM
    {
        public AlarmSettingsVM(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
