/*
 * Backs the system-failure alarm page. ActionsVisible shows the follow-up actions when any of four
 * system alarm types is enabled, and a handler on DataML.PropertyChanged re-raises it when one of
 * those flags changes. The page also builds a recipients editor over the shared e-mail list with
 * this alarm's send-on-beginning setting. It adds commands for the recipient help dialog and for
 * switching e-mail sending on.
 */
using System.Windows.Input;
using Melvitia.Configuration.ConfigurationGUI.UserControls;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.AlarmViewModels
{
    class AlarmSystemFailureViewModel : MultiLoggerConfCommonVM
    {

        public bool ActionsVisible
        {
            get
            {
                return DataML.SystemAlarmDataError || DataML.SystemAlarmConfigError || DataML.SystemAlarmExternalPowerLost || DataML.SystemAlarmSelfTestError;
            }
        }


        public RecipientsViewModel RecipientsSettingVM { get; set; }
        public ICommand EmailRecipientsListHelpCommand { get; private set; }
        public ICommand EnableEmailSendingCommand { get; private set; }

        /// <summary>
        /// Only the four flags read by ActionsVisible are matched; every other model change is
        /// ignored.
        /// </summary>
        void ConfDataPropertyChangedEventHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            switch (e.PropertyName)
            {
                case "SystemAlarmDataError":
                case "SystemAlarmConfigError":
                case "SystemAlarmSelfTestError":
                case "SystemAlarmExternalPowerLost":
                    OnPropertyChanged("ActionsVisible");
                    break;
                    
            }
        }


        public AlarmSystemFailureViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {

            // Attached once per view model, so any change to those four flags after construction
            // updates ActionsVisible.
            DataML.PropertyChanged += ConfDataPropertyChangedEventHandler;

            RecipientsSettingVM = new RecipientsViewModel(DataML.XPort.Email.Recipients,
                DataML.XPort.Email.SystemErrorAlarmRecipients.SendOnBeginning,
                rootMainViewModel, DataML, MsgSendingType.eml);

            EmailRecipientsListHelpCommand = new RelayCommand(o =>
            {
                var view = new EmailRecipientsListHelpView();
                ShowHelpDialog(view);
            });

            EnableEmailSendingCommand = new RelayCommand(o =>
            {
                // Only ever enables sending; nothing here turns it off.
                DataML.XPort.Email.Enabled = true;
            });
        }
    }
}
