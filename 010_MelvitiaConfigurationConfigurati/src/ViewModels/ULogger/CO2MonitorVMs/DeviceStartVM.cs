using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs
{
    /// <summary>
    /// CO2 monitor device start page, bound through DataUL.
    /// </summary>
    public class DeviceStartVM : ULoggerConfCommonVM
    {
        public DeviceStartVM(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
