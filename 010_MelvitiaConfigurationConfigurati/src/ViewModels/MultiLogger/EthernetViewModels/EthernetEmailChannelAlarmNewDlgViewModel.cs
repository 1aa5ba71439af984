/*
 * Drives a modal dialog where the user picks one channel alarm event (channel, alarm number, begin
 * or end) that the recipient does not yet use. The choices come from the parent's
 * UnusedChannelAlarms list. Picking a channel narrows the alarm list and selects that channel's
 * first alarm, and that in turn narrows the event list and selects an event. OK is enabled only
 * when the chosen event in the multilogger configuration does not already list the recipient.
 * Accepting copies the choice into the parent's SelectedChannelAlarmVM and runs the caller's
 * callback.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    public class EthernetEmailChannelAlarmNewDlgViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// The owner of the dialog: it supplies UnusedChannelAlarms, the target
        /// SelectedChannelAlarmVM and the root view model whose modal flag is cleared on close.
        /// </summary>
        private EmailRecipientViewModel parent;
        private Action okAction;
        private Action cancelAction;
        /// <summary>
        /// The parent's Data as the multilogger configuration; CanApply looks up the real alarm
        /// send lists here.
        /// </summary>
        private ConfigurationMultiLogger conf;

        private string warningInfo;
        private Visibility warningInfoVisibility;
        private bool noSettingsAvailable;

        /// <summary>
        /// Backing stores for the option lists; each list getter rebuilds its content from
        /// UnusedChannelAlarms on every read.
        /// </summary>
        private Dictionary<int, string> chansList;
        private Dictionary<int, string> alarmList;
        private Dictionary<AlarmSendingEventEnum, string> eventsList;

        private int selectedChannelID;
        private int selectedAlarmNo;
        private AlarmSendingEventEnum selectedEventID;
        #endregion

        #region Properties
        /// <summary>
        /// Changing the channel cascades: AlarmsList is re-raised, the channel's first unused alarm
        /// becomes SelectedAlarmNo (which also picks the event), and only then is the channel
        /// change announced. A channel with no unused alarms throws MissingMemberException.
        /// </summary>
        public int SelectedChannelID
        {
            get { return selectedChannelID; }
            set
            {
                if (selectedChannelID == value)
                    return;

                selectedChannelID = value;
                OnPropertyChanged(nameof(AlarmsList));

                // Takes the first match in list order, e.g. if channel 3 has only Alarm II unused,
                // SelectedAlarmNo becomes 2.
                var tempArr = parent.UnusedChannelAlarms.Where(o => o.ChannelID == SelectedChannelID).ToList();
                if (tempArr.Count > 0)
                    SelectedAlarmNo = tempArr[0].AlarmNo;
                else
                    throw new MissingMemberException("List of unused channel alarm sms sending does not contain expected value.");

                OnPropertyChanged(nameof(SelectedChannelID));
            }
        }

        /// <summary>
        /// Has no equality guard, so every assignment, including the one from SelectedChannelID,
        /// re-raises EventsList and picks the event again.
        /// </summary>
        public int SelectedAlarmNo
        {
            get { return selectedAlarmNo; }
            set
            {
                selectedAlarmNo = value;
                OnPropertyChanged(nameof(EventsList));

                var tempArr = parent.UnusedChannelAlarms.Where(o => o.ChannelID == SelectedChannelID && o.AlarmNo == SelectedAlarmNo).ToList();

                // Prefers the begin event when the parent still lists it for this channel and
                // alarm, and otherwise falls back to onExpiration.
                if (tempArr.FirstOrDefault(o => o.EventID.Equals(AlarmSendingEventEnum.onBegining)) != null)
                    SelectedEventID = AlarmSendingEventEnum.onBegining;
                else
                    SelectedEventID = AlarmSendingEventEnum.onExpiration;

                OnPropertyChanged(nameof(SelectedAlarmNo));
            }
        }

        public AlarmSendingEventEnum SelectedEventID
        {
            get { return selectedEventID; }
            set
            {
                selectedEventID = value;
                OnPropertyChanged(nameof(SelectedEventID));
            }
        }

        public MsgRecipient Recip { get; set; }

        /// <summary>
        /// Returns the same dictionary instance each time, cleared and refilled. A channel that
        /// appears with several alarms or events is added once, labelled "CH 4: " followed by its
        /// description.
        /// </summary>
        public Dictionary<int, string> ChannelsList
        {
            get
            {
                chansList.Clear();

                foreach (ChannelAlarmViewModel tempVM in parent.UnusedChannelAlarms)
                {
                    if (!chansList.ContainsKey(tempVM.ChannelID))
                        chansList.Add(tempVM.ChannelID, $"CH {tempVM.ChannelID}: {tempVM.ChannelDescription}");
                }

                return chansList;
            }
        }

        /// <summary>
        /// Only alarm numbers 1 and 2 are recognised. Unlike ChannelsList, each read returns a new
        /// dictionary.
        /// </summary>
        public Dictionary<int, string> AlarmsList
        {
            get
            {
                alarmList.Clear();
                alarmList = null;
                alarmList = new Dictionary<int, string>();

                var tempArr = parent.UnusedChannelAlarms.Where(o => o.ChannelID == SelectedChannelID).ToList();

                if (tempArr.FirstOrDefault(o => o.AlarmNo == 1) != null)
                    alarmList.Add(1, "Alarm I");

                if (tempArr.FirstOrDefault(o => o.AlarmNo == 2) != null)
                    alarmList.Add(2, "Alarm II");

                return alarmList;
            }
        }

        public Dictionary<AlarmSendingEventEnum, string> EventsList
        {
            get
            {
                eventsList.Clear();
                eventsList = null;
                eventsList = new Dictionary<AlarmSendingEventEnum, string>();

                var tempArr = parent.UnusedChannelAlarms.Where(o => o.ChannelID == SelectedChannelID && o.AlarmNo == SelectedAlarmNo).ToList();

                if (tempArr.FirstOrDefault(o => o.EventID.Equals(AlarmSendingEventEnum.onBegining)) != null)
                    eventsList.Add(AlarmSendingEventEnum.onBegining, StrLocal.WhenOccures);

                if (tempArr.FirstOrDefault(o => o.EventID.Equals(AlarmSendingEventEnum.onExpiration)) != null)
                    eventsList.Add(AlarmSendingEventEnum.onExpiration, StrLocal.WhenDisappeares);

                return eventsList;
            }
        }

        public ICommand CancelCommand { get; private set; }

        public ICommand OkCommand { get; private set; }

        public string WarningInfo
        {
            get { return warningInfo; }
            set
            {
                if (warningInfo == value)
                    return;

                warningInfo = value;
                OnPropertyChanged("WarningInfo");
            }
        }

        public Visibility WarningInfoVisibility
        {
            get { return warningInfoVisibility; }
            set
            {
                if (warningInfoVisibility == value)
                    return;

                warningInfoVisibility = value;
                OnPropertyChanged(nameof(WarningInfoVisibility));
            }
        }

        public bool NoSettingsAvailable
        {
            get { return noSettingsAvailable; }
            set
            {
                if (noSettingsAvailable == value)
                    return;

                noSettingsAvailable = value;
                OnPropertyChanged(nameof(NoSettingsAvailable));
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Also serves as OK's CanExecute, so each re-query updates the warning properties as a
        /// side effect.
        /// </summary>
        private bool CanApply()
        {
            bool result = true;

            var channel = conf.Channels.FirstOrDefault(o => o.Number == SelectedChannelID);

            // The channel is not in the configuration: this flags that no settings exist and
            // blocks OK.
            if (channel == null)
            {
                NoSettingsAvailable = true;
                result = false;
            }
            else
            {
                // Alarm numbers are 1-based while Alarms is indexed from 0, so Alarm II reads
                // Alarms[1]. The result is true only when the recipient's ID is not yet in the
                // chosen event's send list.
                if (SelectedEventID.Equals(AlarmSendingEventEnum.onBegining))
                    result = channel.Alarms[SelectedAlarmNo - 1].AlarmEmailSending.SendOnBeginning.FirstOrDefault(o => o.ID == Recip.ID) == null;
                else
                    result = channel.Alarms[SelectedAlarmNo - 1].AlarmEmailSending.SendOnExpiration.FirstOrDefault(o => o.ID == Recip.ID) == null;

                // The warning text is always set; only its visibility follows the result.
                WarningInfo = StrLocal.CannotApplySettSelSettIsUsed;
                WarningInfoVisibility = result ? Visibility.Collapsed : Visibility.Visible;
            }

            return result;
        }

        private void InitializeCommands()
        {
            // Both commands clear the root modal flag before invoking the caller's callback.
            CancelCommand = new RelayCommand(o =>
            {
                parent.RootMainViewModel.IsModalView = false;

                if (cancelAction != null)
                    cancelAction.Invoke();
            });

            OkCommand = new RelayCommand(o =>
            {
                parent.RootMainViewModel.IsModalView = false;

                // The selection is written into the parent's SelectedChannelAlarmVM before
                // okAction runs, so the callback can read it from there.
                parent.SelectedChannelAlarmVM.ChannelID = SelectedChannelID;
                parent.SelectedChannelAlarmVM.AlarmNo = SelectedAlarmNo;
                parent.SelectedChannelAlarmVM.EventID = SelectedEventID;

                if (okAction != null)
                    okAction.Invoke();
            }, o2 =>
            {
                return CanApply();
            });
        }

        /// <summary>
        /// Writes the backing fields directly, which bypasses the setters' cascades and their
        /// exception. The dictionaries must exist before any list getter clears them. With no
        /// unused alarms the selections keep their default values.
        /// </summary>
        private void InitializeMembers()
        {
            noSettingsAvailable = false;

            chansList = new Dictionary<int, string>();
            alarmList = new Dictionary<int, string>();
            eventsList = new Dictionary<AlarmSendingEventEnum, string>();

            if (parent.UnusedChannelAlarms.Count > 0)
            {
                selectedChannelID = parent.UnusedChannelAlarms[0].ChannelID;
                selectedAlarmNo = parent.UnusedChannelAlarms[0].AlarmNo;
                selectedEventID = parent.UnusedChannelAlarms[0].EventID;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// aParent must be an EmailRecipientViewModel, otherwise TypeAccessException is thrown.
        /// </summary>
        public EthernetEmailChannelAlarmNewDlgViewModel(ConfCommonVM aParent, MsgRecipient aRecipient, Action aOkAction, Action aCancelAction)
            : base()
        {
            if (aParent is EmailRecipientViewModel)
                parent = aParent as EmailRecipientViewModel;
            else
                throw new TypeAccessException("Invalid parent of dialog view model for new alarm with recipient (requires EmailRecipientViewModel).");

            Recip = aRecipient;
            // Data is expected to be a ConfigurationMultiLogger, because CanApply reads
            // conf.Channels.
            conf = parent.Data as ConfigurationMultiLogger;
            okAction = aOkAction;
            cancelAction = aCancelAction;

            // parent must be set before InitializeMembers reads UnusedChannelAlarms.
            InitializeMembers();
            InitializeCommands();
        }
        #endregion
    }
}
