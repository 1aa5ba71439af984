using Melvitia.Configuration.Types.Ranges.MultiLogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.GeneralViewModels
{
    /// <summary>
    /// Peripherals page (LCD, acoustic signal, serial line, LED): the settings bound through DataML, the option lists from the Multilogger ranges.
    /// </summary>
    public class AdvancedPeripheralsViewModel : MultiLoggerConfCommonVM
    {
        public MultiLoggerRangesModel RangesML { get { return Ranges as MultiLoggerRangesModel; } }

        public AdvancedPeripheralsViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
