using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.CO2MonitorVMs
{
    /// <summary>
    /// CO2 monitor general page, bound through DataUL.
    /// </summary>
    public class GeneralVM : ULoggerConfCommonVM
    {
        public GeneralVM(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }

        /// <summary>
        /// Called by the root view model on close; this page holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
