using System.Collections.ObjectModel;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    /// <summary>
    /// One e-mail recipient's channel alarms, as the dialog assigning a channel alarm to the recipient reads them:
    /// the alarms not yet sent to the recipient, and the one the dialog picks.
    /// </summary>
    public class EmailRecipientViewModel : MultiLoggerConfCommonVM
    {
        public ObservableCollection<ChannelAlarmViewModel> UnusedChannelAlarms { get; set; }
        public ChannelAlarmViewModel SelectedChannelAlarmVM { get; set; }

        public EmailRecipientViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            UnusedChannelAlarms = new ObservableCollection<ChannelAlarmViewModel>();
        }
    }
}
