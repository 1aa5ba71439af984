using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    /// <summary>
    /// GPRS data sending page: the sending settings bound through DataUL.Modem.
    /// </summary>
    public class ModemGprsSendingViewModel : ULoggerConfCommonVM
    {
        public ModemGprsSendingViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
