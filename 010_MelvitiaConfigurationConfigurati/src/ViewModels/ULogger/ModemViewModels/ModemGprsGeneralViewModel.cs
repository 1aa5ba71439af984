using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    /// <summary>
    /// GPRS general page: the GPRS connection settings bound through DataUL.Modem.
    /// </summary>
    public class ModemGprsGeneralViewModel : ULoggerConfCommonVM
    {
        public ModemGprsGeneralViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
