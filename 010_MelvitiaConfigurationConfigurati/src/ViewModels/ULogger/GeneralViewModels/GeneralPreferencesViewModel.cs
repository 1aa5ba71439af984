using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    /// <summary>
    /// Preferences page: the logger settings bound through DataUL, the option lists from the ULogger ranges.
    /// </summary>
    public class GeneralPreferencesViewModel : ULoggerConfCommonVM
    {
        public GeneralPreferencesViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
