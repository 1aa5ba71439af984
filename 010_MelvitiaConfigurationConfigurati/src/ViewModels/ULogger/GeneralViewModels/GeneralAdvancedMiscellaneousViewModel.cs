using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    /// <summary>
    /// Miscellaneous advanced settings page, bound through DataUL.
    /// </summary>
    public class GeneralAdvancedMiscellaneousViewModel : ULoggerConfCommonVM
    {
        public GeneralAdvancedMiscellaneousViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
