using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.AlarmViewModels
{
    /// <summary>
    /// Memory occupancy alarm page, bound through DataUL.
    /// </summary>
    public class AlarmMemoryOccupancyViewModel : ULoggerConfCommonVM
    {
        public AlarmMemoryOccupancyViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
