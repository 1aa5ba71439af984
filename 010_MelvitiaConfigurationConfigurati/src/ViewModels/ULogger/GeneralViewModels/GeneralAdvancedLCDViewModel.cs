using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.GeneralViewModels
{
    /// <summary>
    /// LCD display page: the display settings bound through DataUL.
    /// </summary>
    public class GeneralAdvancedLCDViewModel : ULoggerConfCommonVM
    {
        public GeneralAdvancedLCDViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
