/*
 * Edits which SMS messages a single logger-modem recipient receives, matching the recipient by ID
 * against lists held in the shared DataUL configuration. The five boolean properties each show and
 * toggle the recipient's entry in one modem-level send list, while ChannelAlarms lists the channel
 * alarm events (channel, alarm 1 or 2, beginning or expiration) the recipient is assigned to.
 * ChannelAlarms is rebuilt from the model by InitializeChannelsAlarms whenever a channel alarm's
 * send lists, a channel's Description or Measuring, or an alarm's Enabled changes, using handlers
 * wired in the constructor. Each change is passed to DataUL.FuncIsEditMode as a pair of callbacks,
 * and the dialogs are opened as modal views on the main dispatcher.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{

    public class SMSRecipientViewModel : ULoggerConfCommonVM
    {
        #region Members

        /// <summary>
        /// Backing field for Recipient; only its ID is used to find the recipient in the send
        /// lists, because those lists hold separate objects made by CreateNewAndCopy.
        /// </summary>
        private MsgRecipient recipient;

        #endregion

        #region Public Properties

        /// <summary>
        /// Candidate assignments for the new-channel-alarm dialog, replaced by NewChannelAlarm on
        /// each call; setting it raises no change notification.
        /// </summary>
        public ObservableCollection<ChannelAlarmViewModel> UnusedChannelAlarms { get; set; }
        /// <summary>
        /// The candidate that ApplyAssigningOfChannelAlarm assigns; NewChannelAlarm preselects the
        /// first candidate, and a null value makes the apply step do nothing.
        /// </summary>
        public ChannelAlarmViewModel SelectedChannelAlarmVM { get; set; }

        public MsgRecipient Recipient
        {
            get { return recipient; }
            set
            {
                // Notifies only when a different reference is assigned, so reassigning the same
                // object raises nothing.
                if (recipient != value)
                {
                    recipient = value;
                    OnPropertyChanged("Recipient");
                }
            }
        }

        public ICommand RemRecipCommand { get; set; }
        public ICommand EdtRecipCommand { get; set; }
        public ICommand NewChannelAlarmCommand { get; set; }

        /// <summary>
        /// Invoked with this instance by RemRecipCommand, so the owner must assign it before that
        /// command runs.
        /// </summary>
        public Action<SMSRecipientViewModel> RemoveRecipientAction { get; set; }
        /// <summary>
        /// Created once in InitializeMembers and cleared and refilled by InitializeChannelsAlarms,
        /// so rows added elsewhere last only until the next rebuild.
        /// </summary>
        public ObservableCollection<ChannelAlarmViewModel> ChannelAlarms { get; set; }

        /// <summary>
        /// True when the keep-alive recipients' SendOnBeginning list has an entry with this
        /// recipient's ID; setting true adds a copy only if none exists, so repeated checks add no
        /// duplicates, and setting false removes the first match.
        /// </summary>
        public bool KeepAliveSMS
        {
            get 
            {
                return DataUL.Modem.KeepAliveSMS.Recipients.SendOnBeginning.FirstOrDefault( o => o.ID == recipient.ID) != null;
            }
            set
            {
                // The first callback changes the list and the second only re-raises the property,
                // so whichever one runs, a bound control rereads the stored membership.
                DataUL.FuncIsEditMode(
                () =>
                {
                    if (value)
                    {
                        if (DataUL.Modem.KeepAliveSMS.Recipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) == null)
                        {
                            // Adds the object returned by CreateNewAndCopy, not Recipient itself;
                            // later lookups match it only by ID.
                            DataUL.Modem.KeepAliveSMS.Recipients.SendOnBeginning.Add(recipient.CreateNewAndCopy());
                        }
                    }
                    else
                    {
                        // Recipient and the recipient field are the same object, so this lookup
                        // matches the getter's.
                        MsgRecipient r = DataUL.Modem.KeepAliveSMS.Recipients.SendOnBeginning.FirstOrDefault(o => o.ID == Recipient.ID);
                        if (r != null)
                        {
                            DataUL.Modem.KeepAliveSMS.Recipients.SendOnBeginning.Remove(r);
                        }
                    }
                    OnPropertyChanged("KeepAliveSMS");
                },
                () =>
                {
                    OnPropertyChanged("KeepAliveSMS");
                }
                );
            }
        }

        /// <summary>
        /// Same pattern as KeepAliveSMS, applied to the keep-alive Machines SendOnBeginning list.
        /// </summary>
        public bool KeepAliveSMSMachine
        {
            get
            {
                return DataUL.Modem.KeepAliveSMS.Machines.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) != null;
            }
            set
            {
                DataUL.FuncIsEditMode(
                () =>
                {
                    if (value)
                    {
                        if (DataUL.Modem.KeepAliveSMS.Machines.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) == null)
                        {
                            DataUL.Modem.KeepAliveSMS.Machines.SendOnBeginning.Add(recipient.CreateNewAndCopy());
                        }
                    }
                    else
                    {
                        MsgRecipient r = DataUL.Modem.KeepAliveSMS.Machines.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID);
                        if (r != null)
                        {
                            DataUL.Modem.KeepAliveSMS.Machines.SendOnBeginning.Remove(r);
                        }
                    }
                    OnPropertyChanged("KeepAliveSMSMachine");
                },
                () =>
                {
                    OnPropertyChanged("KeepAliveSMSMachine");
                }
                );
            }
        }


        /// <summary>
        /// Same pattern as KeepAliveSMS, applied to the memory limit alarm SendOnBeginning list.
        /// </summary>
        public bool MemoryLimitSMS
        {
            get
            {
                return DataUL.Modem.MemoryLimitAlarmSMSRecipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) != null;
            }
            set
            {
                DataUL.FuncIsEditMode(
                () =>
                {
                    if (value)
                    {
                        if (DataUL.Modem.MemoryLimitAlarmSMSRecipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) == null)
                        {
                            DataUL.Modem.MemoryLimitAlarmSMSRecipients.SendOnBeginning.Add(recipient.CreateNewAndCopy());
                        }
                    }
                    else
                    {
                        MsgRecipient r = DataUL.Modem.MemoryLimitAlarmSMSRecipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID);
                        if (r != null)
                        {
                            DataUL.Modem.MemoryLimitAlarmSMSRecipients.SendOnBeginning.Remove(r);
                        }
                    }
                    OnPropertyChanged("MemoryLimitSMS");
                },
                () =>
                {
                    OnPropertyChanged("MemoryLimitSMS");
                }
                );
            }
        }

        /// <summary>
        /// Same pattern as KeepAliveSMS, applied to the system alarm SendOnBeginning list.
        /// </summary>
        public bool SystemErrorsSMSWhenOccured
        {
            get
            {
                return DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) != null;
            }
            set
            {
                DataUL.FuncIsEditMode(
                () =>
                {
                    if (value)
                    {
                        if (DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID) == null)
                        {
                            DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning.Add(recipient.CreateNewAndCopy());
                        }
                    }
                    else
                    {
                        MsgRecipient r = DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning.FirstOrDefault(o => o.ID == recipient.ID);
                        if (r != null)
                        {
                            DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning.Remove(r);
                        }
                    }
                    OnPropertyChanged("SystemErrorsSMSWhenOccured");
                },
                () =>
                {
                    OnPropertyChanged("SystemErrorsSMSWhenOccured");
                }
                );
            }
        }

        /// <summary>
        /// Reads false whenever SendOnExpirationIsUsed is off, even if the SendOnExpiration list
        /// still holds this recipient; in that state the setter leaves the list unchanged and only
        /// re-raises the property.
        /// </summary>
        public bool SystemErrorsSMSWhenDisapeared
        {
            get
            {
                return DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpirationIsUsed && DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration.FirstOrDefault(o => o.ID == recipient.ID) != null;
            }
            set
            {
                DataUL.FuncIsEditMode(
                () =>
                {
                    if (value)
                    {
                        if (DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpirationIsUsed)
                        {
                            if (DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration.FirstOrDefault(o => o.ID == recipient.ID) == null)
                            {
                                DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration.Add(recipient.CreateNewAndCopy());
                            }
                        }
                    }
                    else
                    {
                        if (DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpirationIsUsed)
                        {
                            MsgRecipient r = DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration.FirstOrDefault(o => o.ID == recipient.ID);
                            if (r != null)
                            {
                                DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration.Remove(r);
                            }
                        }
                    }
                    OnPropertyChanged("SystemErrorsSMSWhenDisapeared");
                },
                () =>
                {
                    OnPropertyChanged("SystemErrorsSMSWhenDisapeared");
                }
                );
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Applies the dialog's choice. It looks up the channel by number, uses the 1-based AlarmNo
        /// as an index into Alarms (AlarmNo 2 reads Alarms[1]), and adds a recipient copy to the
        /// chosen event list only when the recipient is absent. It then adds a removable row copied
        /// from the selection, unless a row with that ID already exists.
        /// </summary>
        private void ApplyAssigningOfChannelAlarm()
        {
            if (SelectedChannelAlarmVM == null)
            {
                return;
            }
            
            ChannelULogger channel = DataUL.Channels.FirstOrDefault(o => o.Number == SelectedChannelAlarmVM.ChannelID);
            if (channel != null)
            {
                // Sets the plain channel description here; rows built by InitializeChannelsAlarms
                // carry a "CH{Number} " prefix instead.
                SelectedChannelAlarmVM.ChannelDescription = channel.Description;
                // Any EventID other than onBegining is handled as expiration.
                if (SelectedChannelAlarmVM.EventID.Equals(AlarmSendingEventEnum.onBegining))
                {
                    // Check if Recipient is alredy assigned to OnBeginning sending of alarm
                    if (channel.Alarms[SelectedChannelAlarmVM.AlarmNo - 1].AlarmSMSSending.SendOnBeginning.FirstOrDefault(o => o.ID == Recipient.ID) == null)
                    {
                        // For channels subscribed in InitializeMembers, this Add raises
                        // CollectionChanged, which rebuilds ChannelAlarms before the ID check
                        // below runs.
                        channel.Alarms[SelectedChannelAlarmVM.AlarmNo - 1].AlarmSMSSending.SendOnBeginning.Add(Recipient.CreateNewAndCopy());
                        // Unlike the candidate, this row gets RemoveChannelAlarm as its callback,
                        // so it can be removed from the list.
                        ChannelAlarmViewModel chavm = new ChannelAlarmViewModel(RemoveChannelAlarm);
                        chavm.CopyFrom(SelectedChannelAlarmVM);
                        if (ChannelAlarms.FirstOrDefault(o => o.ID == chavm.ID) == null)
                        {
                            ChannelAlarms.Add(chavm);
                        }
                    }
                }
                else
                {
                    // Check if Recipient is alredy assigned to OnExpiration sending of alarm
                    if (channel.Alarms[SelectedChannelAlarmVM.AlarmNo - 1].AlarmSMSSending.SendOnExpiration.FirstOrDefault(o => o.ID == Recipient.ID) == null)
                    {
                        // Unlike RemoveChannelAlarm, this expiration branch does not check
                        // SendOnExpirationIsUsed before adding.
                        channel.Alarms[SelectedChannelAlarmVM.AlarmNo - 1].AlarmSMSSending.SendOnExpiration.Add(Recipient.CreateNewAndCopy());
                        ChannelAlarmViewModel chavm = new ChannelAlarmViewModel(RemoveChannelAlarm);
                        chavm.CopyFrom(SelectedChannelAlarmVM);
                        if (ChannelAlarms.FirstOrDefault(o => o.ID == chavm.ID) == null)
                        {
                            ChannelAlarms.Add(chavm);
                        }
                    }
                }
            }                       
        }

        /// <summary>
        /// Lists the alarm events the recipient could still be assigned to. For each measuring
        /// channel with at least one of its first two alarms enabled, every enabled alarm yields a
        /// beginning candidate if the recipient is absent from SendOnBeginning. It also yields an
        /// expiration candidate if SendOnExpirationIsUsed and the recipient is absent there. For
        /// example, channel 3 with alarm 2 enabled, expiration used and no assignment gives two
        /// candidates with AlarmNo 2.
        /// </summary>
        private ObservableCollection<ChannelAlarmViewModel> FindUnusedChannelAlarms()
        {
            // With no channels an empty collection is returned, so NewChannelAlarm finds zero
            // candidates and preselects nothing.
            if (DataUL.Channels.Count <= 0)
            {
                return new ObservableCollection<ChannelAlarmViewModel>();
            }

            List<ChannelULogger> measuringChannels = DataUL.Channels.Where(o => o.Measuring && (o.Alarms[0].Enabled || o.Alarms[1].Enabled)).ToList();
            if (measuringChannels == null)
            {
                return null;
            }
            ObservableCollection<ChannelAlarmViewModel> coll = new ObservableCollection<ChannelAlarmViewModel>();
            ChannelAlarmViewModel chanAlarmVM = null;
            foreach (ChannelULogger channel in measuringChannels)
            {
                for (int alarmIdx = 0; alarmIdx < 2; alarmIdx++)
                {
                    if (channel.Alarms[alarmIdx].Enabled)
                    {
                        if (channel.Alarms[alarmIdx].AlarmSMSSending.SendOnBeginning.Where(obj => obj.ID == recipient.ID).ToList().Count == 0)
                        {
                            // Candidates get no remove callback; ApplyAssigningOfChannelAlarm
                            // creates the removable row.
                            chanAlarmVM = new ChannelAlarmViewModel(null);
                            // IDs are chosen against the assigned rows plus the candidates built
                            // so far, so with assigned IDs {0,1} the first two candidates get 2
                            // and 3.
                            chanAlarmVM.ID = FindFreeChannelAlarmID(new ObservableCollection<ChannelAlarmViewModel>(ChannelAlarms.Concat(coll)));
                            chanAlarmVM.ChannelID = channel.Number;
                            // AlarmNo is 1-based while alarmIdx is 0-based.
                            chanAlarmVM.AlarmNo = alarmIdx + 1;
                            chanAlarmVM.ChannelDescription = channel.Description;
                            chanAlarmVM.EventID = AlarmSendingEventEnum.onBegining;
                            coll.Add(chanAlarmVM);
                        }
                        if (channel.Alarms[alarmIdx].AlarmSMSSending.SendOnExpirationIsUsed && channel.Alarms[alarmIdx].AlarmSMSSending.SendOnExpiration.Where(obj => obj.ID == recipient.ID).ToList().Count == 0)
                        {
                            chanAlarmVM = new ChannelAlarmViewModel(null);
                            chanAlarmVM.ID = FindFreeChannelAlarmID(new ObservableCollection<ChannelAlarmViewModel>(ChannelAlarms.Concat(coll)));
                            chanAlarmVM.ChannelID = channel.Number;
                            chanAlarmVM.AlarmNo = alarmIdx + 1;
                            chanAlarmVM.ChannelDescription = channel.Description;
                            chanAlarmVM.EventID = AlarmSendingEventEnum.onExpiration;
                            coll.Add(chanAlarmVM);
                        }
                    }
                }
            }
            return coll;
        }

        /// <summary>
        /// Inside the edit-mode callback, queues work on the main dispatcher that computes
        /// candidates, preselects the first, and shows the new-channel-alarm dialog, whose apply
        /// callback calls ApplyAssigningOfChannelAlarm.
        /// </summary>
        private void NewChannelAlarm(object o)
        {
            DataUL.FuncIsEditMode(
                () =>
                {
                    RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                    {
                        UnusedChannelAlarms = FindUnusedChannelAlarms();
                        if (UnusedChannelAlarms.Count > 0)
                        {
                            SelectedChannelAlarmVM = UnusedChannelAlarms[0];
                        }
                        ModemSMSChannelAlarmNewDialogViewModel dlgVM = new ModemSMSChannelAlarmNewDialogViewModel(
                        this,
                        recipient,
                        () =>
                        {
                            ApplyAssigningOfChannelAlarm();
                        },
                        null);
                        RootMainViewModel.ModalView = new ModemSMSChannelAlarmNewDialog() { DataContext = dlgVM };
                    }));
                    // Runs right after BeginInvoke queues the action, so IsModalView can become
                    // true before the queued action assigns ModalView.
                    RootMainViewModel.IsModalView = true;
                },
                () =>
                {

                }
                );
        }
        /// <summary>
        /// Removes one assignment row. The parameter is cast with as to ChannelAlarmViewModel. The
        /// recipient's entry is removed from the list matching the row's EventID and AlarmNo, and
        /// the row is dropped from ChannelAlarms only when such an entry was found.
        /// </summary>
        private void RemoveChannelAlarm(object o)
        {
            DataUL.FuncIsEditMode(
                () =>
                {
                    ChannelAlarmViewModel chanAlarmVM = o as ChannelAlarmViewModel;
                    ChannelULogger channel = DataUL.Channels.FirstOrDefault(obj => obj.Number == chanAlarmVM.ChannelID);
                    if (channel != null)
                    {
                        MsgRecipient r = null;
                        AlarmULogger alarm = channel.Alarms[chanAlarmVM.AlarmNo - 1];
                        if (chanAlarmVM.EventID.Equals(AlarmSendingEventEnum.onBegining))
                        {
                            r = alarm.AlarmSMSSending.SendOnBeginning.FirstOrDefault(obj => obj.ID == Recipient.ID);
                            if (r != null)
                            {
                                alarm.AlarmSMSSending.SendOnBeginning.Remove(r);
                                ChannelAlarms.Remove(chanAlarmVM);
                            }
                        }
                        else if (alarm.AlarmSMSSending.SendOnExpirationIsUsed)
                        {
                            r = alarm.AlarmSMSSending.SendOnExpiration.FirstOrDefault(obj => obj.ID == Recipient.ID);
                            if (r != null)
                            {
                                alarm.AlarmSMSSending.SendOnExpiration.Remove(r);
                                ChannelAlarms.Remove(chanAlarmVM);
                            }
                        }
                    }
                },
                () =>
                {

                }
                );
        }

        /// <summary>
        /// Delegates removal to the owner through RemoveRecipientAction, passing this instance.
        /// </summary>
        private void RemoveRecipient(object o)
        {
            RemoveRecipientAction(this);
        }

        /// <summary>
        /// Copies the edited values into the existing Recipient with AssignFrom, so the object held
        /// by this view model stays the same.
        /// </summary>
        private void ApplyEditedRecipient(MsgRecipient aEditedRecip)
        {
            Recipient.AssignFrom(aEditedRecip);
        }

        /// <summary>
        /// The dialog edits a copy captured by the apply callback, so Recipient changes only when
        /// ApplyEditedRecipient runs.
        /// </summary>
        private void EditRecipient(object o)
        {
            DataUL.FuncIsEditMode(
                () =>
                {
                    MsgRecipient editedRecip = Recipient.CreateNewAndCopy();
                    RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                    {
                        ModemSMSRecipientEditDialogViewModel dlgVM = new ModemSMSRecipientEditDialogViewModel(
                            this,
                            () =>
                            {
                                ApplyEditedRecipient(editedRecip);
                            },
                            null, false);
                        dlgVM.Recip = editedRecip;
                        RootMainViewModel.ModalView = new ModemSMSRecipientEditDialog() { DataContext = dlgVM };

                    }));
                    RootMainViewModel.IsModalView = true;
                },
                () =>
                {

                }
                );
        }

        /// <summary>
        /// Shared by all five modem-level list subscriptions; it cannot tell which list changed, so
        /// it re-raises all five flags.
        /// </summary>
        private void PropertyChangedEventHandler(object o, EventArgs e)
        {
            OnPropertyChanged("KeepAliveSMS");
            OnPropertyChanged("KeepAliveSMSMachine");
            OnPropertyChanged("MemoryLimitSMS");
            OnPropertyChanged("SystemErrorsSMSWhenOccured");
            OnPropertyChanged("SystemErrorsSMSWhenDisapeared");
        }

        /// <summary>
        /// Returns the smallest unused ID starting from 0, for example 2 for IDs {0,1,3}. The
        /// search stops at 32, so when 0 to 31 are all taken it returns 32 without checking it.
        /// </summary>
        private int FindFreeChannelAlarmID(ObservableCollection<ChannelAlarmViewModel> aChanAlarmVMCollection)
        {
            int freeID = 0;
            while (freeID < 32 && aChanAlarmVMCollection.FirstOrDefault(o => o.ID == freeID) != null)
            {
                freeID++;
            }
            return freeID;
        }

        /// <summary>
        /// Rebuilds ChannelAlarms from the model. It adds one row per event list containing this
        /// recipient, for each enabled alarm 1 or 2 of every measuring channel. Because the list is
        /// cleared first and each ID is taken from the growing list, rows are numbered 0, 1, 2 and
        /// so on in channel and alarm order.
        /// </summary>
        public void InitializeChannelsAlarms()
        {
            ChannelAlarms.Clear();
            ChannelAlarmViewModel chanAlarmVM;
            foreach (ChannelULogger ch in DataUL.Channels)
            {
                for (int alm = 0; alm < 2; alm++)
                {
                    if (ch.Measuring && ch.Alarms[alm].Enabled)
                    {
                        // Beginning assignments are listed whatever SendOnExpirationIsUsed is.
                        if (ch.Alarms[alm].AlarmSMSSending.SendOnBeginning.FirstOrDefault(obj => obj.ID == recipient.ID) != null)
                        {
                            chanAlarmVM = new ChannelAlarmViewModel(RemoveChannelAlarm);
                            chanAlarmVM.ID = FindFreeChannelAlarmID(ChannelAlarms);
                            chanAlarmVM.ChannelDescription = $"CH{ch.Number} {ch.Description}";
                            chanAlarmVM.ChannelID = ch.Number;
                            chanAlarmVM.AlarmNo = alm + 1;
                            chanAlarmVM.EventID = AlarmSendingEventEnum.onBegining;
                            // The free-ID search makes this check pass for every ID below 32; rows
                            // that would need a 33rd ID are skipped.
                            if (ChannelAlarms.FirstOrDefault(o => o.ID == chanAlarmVM.ID) == null)
                            {
                                ChannelAlarms.Add(chanAlarmVM);
                            }
                            // Raised explicitly after the row is built and added, so views bound
                            // to the row refresh its description.
                            chanAlarmVM.OnPropertyChanged("ChannelDescription");
                        }
                        // Expiration assignments are listed only while the alarm's
                        // SendOnExpirationIsUsed is set, matching the removal rule in
                        // RemoveChannelAlarm.
                        if (ch.Alarms[alm].AlarmSMSSending.SendOnExpirationIsUsed)
                        {
                            if (ch.Alarms[alm].AlarmSMSSending.SendOnExpiration.FirstOrDefault(obj => obj.ID == recipient.ID) != null)
                            {
                                chanAlarmVM = new ChannelAlarmViewModel(RemoveChannelAlarm);
                                chanAlarmVM.ID = FindFreeChannelAlarmID(ChannelAlarms);
                                chanAlarmVM.ChannelID = ch.Number;
                                chanAlarmVM.ChannelDescription = $"CH{ch.Number} {ch.Description}";
                                chanAlarmVM.AlarmNo = alm + 1;
                                chanAlarmVM.EventID = AlarmSendingEventEnum.onExpiration;
                                if (ChannelAlarms.FirstOrDefault(o => o.ID == chanAlarmVM.ID) == null)
                                {
                                    ChannelAlarms.Add(chanAlarmVM);
                                }
                                chanAlarmVM.OnPropertyChanged("ChannelDescription");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any change to a subscribed alarm send list rebuilds the rows on the calling thread,
        /// without the dispatcher wrapper.
        /// </summary>
        private void PropertyChangedEventHandlerChannelAlarmSMSSending(Object sender, NotifyCollectionChangedEventArgs e)
        {
            InitializeChannelsAlarms();
        }

        /// <summary>
        /// Only Description and Measuring feed the row text and the Measuring filter, so other
        /// channel property changes are ignored.
        /// </summary>
        private void PropertyChangedEventHandlerChannel(Object sender, PropertyChangedEventArgs e)
        {
            string propName = e.PropertyName;
            if (propName == "Description"
             || propName == "Measuring")
            {
                InitializeChannelsAlarmsDispatcherWrapper();
            }
        }

        /// <summary>
        /// Runs the rebuild synchronously on the main dispatcher; the channel and alarm property
        /// handlers call it.
        /// </summary>
        private void InitializeChannelsAlarmsDispatcherWrapper()
        {
            RootMainViewModel.MainDispatcher.Invoke(new Action(() =>
            {
                InitializeChannelsAlarms();
            }));
        }


        /// <summary>
        /// Creates ChannelAlarms before subscribing, because every handler either raises flags or
        /// rebuilds that collection. Channel subscriptions cover only the channels present in
        /// DataUL.Channels at this point, and they use Alarms[0] and Alarms[1], so each channel
        /// needs at least two alarms.
        /// </summary>
        private void InitializeMembers()
        {
            SelectedChannelAlarmVM = null;
            ChannelAlarms = new ObservableCollection<ChannelAlarmViewModel>();
            // All five modem-level lists share one handler, which refreshes the boolean flags.
            DataUL.Modem.KeepAliveSMS.Recipients.SendOnBeginning.CollectionChanged += PropertyChangedEventHandler;
            DataUL.Modem.KeepAliveSMS.Machines.SendOnBeginning.CollectionChanged += PropertyChangedEventHandler;
            DataUL.Modem.MemoryLimitAlarmSMSRecipients.SendOnBeginning.CollectionChanged += PropertyChangedEventHandler;
            DataUL.Modem.SystemAlarmSMSRecipients.SendOnBeginning.CollectionChanged += PropertyChangedEventHandler;
            DataUL.Modem.SystemAlarmSMSRecipients.SendOnExpiration.CollectionChanged += PropertyChangedEventHandler;
            foreach(ChannelULogger ch in DataUL.Channels)
            {
                ch.Alarms[0].AlarmSMSSending.SendOnBeginning.CollectionChanged += PropertyChangedEventHandlerChannelAlarmSMSSending;
                ch.Alarms[0].AlarmSMSSending.SendOnExpiration.CollectionChanged += PropertyChangedEventHandlerChannelAlarmSMSSending;
                ch.Alarms[1].AlarmSMSSending.SendOnBeginning.CollectionChanged += PropertyChangedEventHandlerChannelAlarmSMSSending;
                ch.Alarms[1].AlarmSMSSending.SendOnExpiration.CollectionChanged += PropertyChangedEventHandlerChannelAlarmSMSSending;
                ch.PropertyChanged += PropertyChangedEventHandlerChannel;
                // Only an Enabled change on either alarm triggers a rebuild, since Enabled decides
                // whether an alarm's rows appear.
                ch.Alarms[0].PropertyChanged += ((object sender, PropertyChangedEventArgs e)=>{ if (e.PropertyName == "Enabled") InitializeChannelsAlarmsDispatcherWrapper(); });
                ch.Alarms[1].PropertyChanged += ((object sender, PropertyChangedEventArgs e) => { if (e.PropertyName == "Enabled") InitializeChannelsAlarmsDispatcherWrapper(); });
            }
        }

        private void InitializeCommands()
        {
            // Each RelayCommand passes its command parameter to the method it wraps.
            EdtRecipCommand = new RelayCommand(EditRecipient);
            RemRecipCommand = new RelayCommand(RemoveRecipient);
            NewChannelAlarmCommand = new RelayCommand(NewChannelAlarm);
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Builds the collections and subscriptions first, then the commands; ChannelAlarms stays
        /// empty until InitializeChannelsAlarms runs, either called directly or triggered by a
        /// subscribed change.
        /// </summary>
        public SMSRecipientViewModel(ULoggerMenuMainVM aRootVM) : base(aRootVM)
        {
            InitializeMembers();
            InitializeCommands();
        }
        #endregion
    }

}
