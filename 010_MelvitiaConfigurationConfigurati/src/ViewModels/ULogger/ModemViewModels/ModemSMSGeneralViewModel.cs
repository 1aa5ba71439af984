using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    /// <summary>
    /// SMS general page: the SMS settings bound through DataUL.Modem.
    /// </summary>
    public class ModemSMSGeneralViewModel : ULoggerConfCommonVM
    {
        public ModemSMSGeneralViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
