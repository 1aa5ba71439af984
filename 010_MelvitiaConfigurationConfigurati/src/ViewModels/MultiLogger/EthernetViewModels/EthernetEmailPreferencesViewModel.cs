/*
 * Backs the e-mail preferences page. It builds a RecipientsViewModel from the e-mail recipients
 * and the keep-alive send-on-beginning setting, tagged with the e-mail sending type. It also
 * provides a command that opens the recipients list help in a dialog.
 */
using System.Windows.Input;
using Melvitia.Configuration.ConfigurationGUI.UserControls;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    internal class EthernetEmailPreferencesViewModel : MultiLoggerConfCommonVM
    {
        public RecipientsViewModel RecipientsSettingVM { get; set; }
        public ICommand EmailRecipientsListHelpCommand { get; private set; }

        public EthernetEmailPreferencesViewModel(MultiLoggerMenuMainVM rootMainViewModel)
            : base(rootMainViewModel)
        {
            RecipientsSettingVM = new RecipientsViewModel(DataML.XPort.Email.Recipients,
                DataML.XPort.Email.KeepAliveRecipients.SendOnBeginning, rootMainViewModel, DataML,
                MsgSendingType.eml);

            EmailRecipientsListHelpCommand = new RelayCommand((o) =>
            {
                // A new help view is created on each execution of the command.
                System.Windows.Controls.UserControl helpView = new EmailRecipientsListHelpView();
                ShowHelpDialog(helpView);
            });
        }
    }
}
