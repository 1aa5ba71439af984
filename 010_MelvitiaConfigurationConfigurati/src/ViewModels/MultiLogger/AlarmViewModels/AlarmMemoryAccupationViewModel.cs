/*
 * Backs the memory-occupancy alarm page. It builds a recipients editor over the shared e-mail
 * recipient list and this alarm's own send-on-beginning setting. It also offers commands that open
 * the recipient-list help and switch e-mail sending on.
 */
using System.Windows.Input;
using Melvitia.Configuration.ConfigurationGUI.UserControls;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.AlarmViewModels
{
    class AlarmMemoryAccupationViewModel : MultiLoggerConfCommonVM
    {
        public RecipientsViewModel RecipientsSettingVM { get; set; }
        public ICommand EmailRecipientsListHelpCommand { get; private set; }
        public ICommand EnableEmailSendingCommand { get; private set; }

        public AlarmMemoryAccupationViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {


            // The recipient list passed in is DataML.XPort.Email.Recipients, the same list the
            // system-failure page uses. Only SendOnBeginning belongs to the memory-occupancy
            // alarm.
            RecipientsSettingVM = new RecipientsViewModel(DataML.XPort.Email.Recipients,
                DataML.XPort.Email.MemoryOccupancyAlarmRecipients.SendOnBeginning,
                rootMainViewModel, DataML, MsgSendingType.eml);
            EmailRecipientsListHelpCommand = new RelayCommand(o =>
            {
                var view = new EmailRecipientsListHelpView();
                ShowHelpDialog(view);
            });

            // This command only ever sets sending to enabled; nothing on this page sets it back to
            // false.
            EnableEmailSendingCommand = new RelayCommand(o =>
            {
                DataML.XPort.Email.Enabled = true;
            });
        }

    }
}
