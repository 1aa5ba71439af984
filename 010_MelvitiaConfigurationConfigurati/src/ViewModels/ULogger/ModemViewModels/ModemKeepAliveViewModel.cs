using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    /// <summary>
    /// Keep-alive SMS page: the keep-alive settings bound through DataUL.Modem.
    /// </summary>
    public class ModemKeepAliveViewModel : ULoggerConfCommonVM
    {
        public ModemKeepAliveViewModel(ULoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
        }
    }
}
