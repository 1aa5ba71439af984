using System.Collections.Generic;
using Melvitia.Configuration.Types.Ranges.MultiLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.GeneralViewModels
{
    /// <summary>
    /// Preferences page: the device settings bound through DataML, the option lists from the Multilogger ranges.
    /// </summary>
    public class PreferencesViewModel : MultiLoggerConfCommonVM
    {
        public MultiLoggerRangesModel RangesML { get { return Ranges as MultiLoggerRangesModel; } }

        public PreferencesViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
