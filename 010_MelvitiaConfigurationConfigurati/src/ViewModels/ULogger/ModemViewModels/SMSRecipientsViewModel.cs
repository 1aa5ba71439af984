/*
 * Keeps a list of row view models that mirrors the modem's SMS recipients, capped at four, and
 * drives the dialogs that add or remove them. Each add or remove first goes through
 * DataUL.FuncIsEditMode, then builds its dialog on the main dispatcher and turns on the modal
 * view. Adding prepares a recipient with the lowest free ID and puts it into the data list only
 * when the dialog applies. Removing first collects every alarm and modem sending that uses the
 * recipient, and on apply strips it from all of them. Any change to the data list rebuilds the row
 * list through a collection-changed handler.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.ULogger;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
    public class SMSRecipientsViewModel: ULoggerConfCommonVM
    {
        #region CommandsProperties

        public ICommand NewRecipCommand { get; set; }

        #endregion CommandsProperties

        #region BindingProperties

        public ObservableCollection<SMSRecipientViewModel> SMSRecipients { get; set; }

        /// <summary>
        /// Re-announced by SMSRecipsEventHandler whenever SMSRecipients changes.
        /// </summary>
        public bool IsSMSRecipientsListEmpty { get { return SMSRecipients.Count == 0; } }

        #endregion BindingProperties

        #region PrivateMethods

        /// <summary>
        /// Returns the lowest ID from 0 to 3 not yet taken by a recipient. For example, with IDs 0,
        /// 1 and 3 in use it returns 2. If all four are taken, the loop stops at 4.
        /// </summary>
        private byte FindFreeRecipID()
        {
            byte freeId = 0;
            while (freeId < 4 &&
                    DataUL.Modem.SMSRecipients.FirstOrDefault(o => o.ID == freeId) != null)
                freeId++;
            return freeId;
        }

        /// <summary>
        /// Recipient being built in the open add dialog. It is reassigned each time NewRecipient's
        /// dialog is created, and ApplyNewRecipient adds whatever object it holds then.
        /// </summary>
        private MsgRecipient recip = null;

        private bool CanAddNewRecipient(Object o)
        {
            // Four recipients at most, matching the ID range FindFreeRecipID hands out.
            return DataUL.Modem.SMSRecipients.Count < 4;
        }

        private void ApplyNewRecipient()
        {
            DataUL.Modem.SMSRecipients.Add(recip);
        }

        private void NewRecipient(Object o)
        {
            DataUL.FuncIsEditMode(
                () =>
                {
                    // The dialog and its recipient are created later on the main dispatcher, while
                    // IsModalView is set straight away. The recipient reaches the data list only
                    // if the dialog calls ApplyNewRecipient.
                    RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                    {
                        ModemSMSRecipientEditDialogViewModel recipVM = new ModemSMSRecipientEditDialogViewModel(this,
                            new Action(() => ApplyNewRecipient()), null, true);
                        recip = new MsgRecipient(DataUL, MsgSendingType.sms);
                        recip.ID = FindFreeRecipID();
                        recipVM.Recip = recip;
                        RootMainViewModel.ModalView = new ModemSMSRecipientEditDialog() { DataContext = recipVM };
                    }));
                    RootMainViewModel.IsModalView = true;
                }, () => { });
        }

        /// <summary>
        /// Usage messages shown by the remove dialog. The same collection is cleared and refilled
        /// for each removal.
        /// </summary>
        private ObservableCollection<string> recipsRemInfo;

        private void DetectUsedRecipient(MsgSending aSource, MsgRecipient aRecipToRemove,
            string aInfoOccured, string aInfoDisapeared)
        {
            // Recipients are matched by ID, not by reference. The expiration list is checked only
            // when SendOnExpirationIsUsed is set.
            if (aSource.SendOnBeginning.FirstOrDefault(obj => obj.ID == aRecipToRemove.ID) != null) recipsRemInfo.Add(aInfoOccured);
            if (aSource.SendOnExpirationIsUsed && aSource.SendOnExpiration.FirstOrDefault(obj => obj.ID == aRecipToRemove.ID) != null)
                recipsRemInfo.Add(aInfoDisapeared);
        }

        private void RemoveUsedRecipient(MsgSending aSource, MsgRecipient aRecipToRemove)
        {
            MsgRecipient recip = null;
            recip = aSource.SendOnBeginning.FirstOrDefault(obj => obj.ID == aRecipToRemove.ID);
            if (recip != null) aSource.SendOnBeginning.Remove(recip);
            if (aSource.SendOnExpirationIsUsed)
            {
                recip = aSource.SendOnExpiration.FirstOrDefault(obj => obj.ID == aRecipToRemove.ID);
                if (recip != null) aSource.SendOnExpiration.Remove(recip);
            }
        }

        /// <summary>
        /// Each alarm of each channel has its own SMS sending lists that may name the recipient.
        /// </summary>
        private void RemoveUsedRecipientFromChannelsAlarms(MsgRecipient aRecipToRemove)
        {
            foreach (ChannelULogger ch in DataUL.Channels)
            {
                foreach (AlarmULogger alarm in ch.Alarms)
                    RemoveUsedRecipient(alarm.AlarmSMSSending, aRecipToRemove);
            }
        }

        private void ApplyRemoveRecipient(SMSRecipientViewModel aRecipVM)
        {
            // The recipient is taken out of the keep-alive, memory-limit, system-alarm and
            // channel-alarm sendings before it leaves the modem's recipient list.
            RemoveUsedRecipient(DataUL.Modem.KeepAliveSMS.Recipients, aRecipVM.Recipient);
            RemoveUsedRecipient(DataUL.Modem.KeepAliveSMS.Machines, aRecipVM.Recipient);
            RemoveUsedRecipient(DataUL.Modem.MemoryLimitAlarmSMSRecipients, aRecipVM.Recipient);
            RemoveUsedRecipient(DataUL.Modem.SystemAlarmSMSRecipients, aRecipVM.Recipient);
            RemoveUsedRecipientFromChannelsAlarms(aRecipVM.Recipient);
            // Removing from the data list fires SMSRecipsDataEventHandler, which rebuilds
            // SMSRecipients from the data.
            DataUL.Modem.SMSRecipients.Remove(aRecipVM.Recipient);
            SMSRecipients.Remove(aRecipVM);
        }

        private void RemoveRecipient(SMSRecipientViewModel aRecipVM)
        {
            DataUL.FuncIsEditMode(
                () =>
                {
                    recipsRemInfo.Clear();
                    string alarm = "";
                    foreach (ChannelULogger ch in DataUL.Channels)
                    { 
                        foreach (AlarmULogger al in ch.Alarms)
                        {
                            // Alarms with down direction are labelled with " I", all others with "
                            // II".
                            alarm = al.Direction.Equals(AlarmDirectionEnum.down) ?
                                StrLocal.AlarmStr + " I" : StrLocal.AlarmStr + " II";
                            if (al.AlarmSMSSending.SendOnBeginning.FirstOrDefault(obj => obj.ID == aRecipVM.Recipient.ID) != null)
                                recipsRemInfo.Add(string.Format(StrLocal.UsedRecipOnChanOnBeginInfo, ch.Number, alarm));
                            if (al.AlarmSMSSending.SendOnExpirationIsUsed)
                                if (al.AlarmSMSSending.SendOnExpiration.FirstOrDefault(obj => obj.ID == aRecipVM.Recipient.ID) != null)
                                    recipsRemInfo.Add(string.Format(StrLocal.UsedRecipOnChanOnExpInfo, ch.Number, alarm));
                        }
                    }
                    // Only the system alarm supplies a message for the expiration list; the other
                    // calls pass an empty string there.
                    DetectUsedRecipient(DataUL.Modem.KeepAliveSMS.Recipients, aRecipVM.Recipient, StrLocal.KeepAliveSMSTitle, string.Empty);
                    DetectUsedRecipient(DataUL.Modem.KeepAliveSMS.Machines, aRecipVM.Recipient, StrLocal.KeepAliveSMSMachine, string.Empty);
                    DetectUsedRecipient(DataUL.Modem.MemoryLimitAlarmSMSRecipients, aRecipVM.Recipient, StrLocal.MemLimAlarmOnBegin, string.Empty);
                    DetectUsedRecipient(DataUL.Modem.SystemAlarmSMSRecipients, aRecipVM.Recipient, StrLocal.SysAlarmOnBegin, StrLocal.SysAlarmOnExp);
                    // The dialog is built on the main dispatcher. ApplyRemoveRecipient runs only
                    // when the dialog invokes its apply action.
                    RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                    {
                        ModemSMSRecipientRemoveDialogViewModel recipVM = new ModemSMSRecipientRemoveDialogViewModel(this,
                            new Action(() => ApplyRemoveRecipient(aRecipVM)), null);
                        recipVM.RecipientUsingInfo = recipsRemInfo;
                        recipVM.SelectedRecip = aRecipVM.Recipient;
                        RootMainViewModel.ModalView = new ModemSMSRecipientRemoveDialog() { DataContext = recipVM };
                    }));
                    RootMainViewModel.IsModalView = true;
                }, () => { });
        }

        private void SMSRecipsEventHandler(Object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsSMSRecipientsListEmpty));
        }

        private void SMSRecipsDataEventHandler(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any add, remove or reset of the modem's recipient list rebuilds the whole row list
            // rather than patching it.
            InitializeSMSRecipientsContainer(false);
        }

        private void InitializeSMSRecipientsContainer(Boolean aCreate)
        {
            // Passing true creates the collection, which happens only from the constructor, before
            // handlers are attached. Later rebuilds clear the same instance, so bindings and the
            // CollectionChanged subscription stay on it.
            if (aCreate) SMSRecipients = new ObservableCollection<SMSRecipientViewModel>();
            else SMSRecipients.Clear();
            foreach (MsgRecipient recip in DataUL.Modem.SMSRecipients)
            {
                SMSRecipientViewModel recipVM = new SMSRecipientViewModel(RootULoggerMainVM);
                recipVM.Recipient = recip;
                // Each row gets RemoveRecipient as its remove callback, so removals go through the
                // usage check and the remove dialog.
                recipVM.RemoveRecipientAction = RemoveRecipient;
                recipVM.InitializeChannelsAlarms();
                SMSRecipients.Add(recipVM);
            }
        }

        private void InitializeMembers()
        {
            InitializeSMSRecipientsContainer(true);
            recipsRemInfo = new ObservableCollection<string>();
        }

        private void InitializeCommands()
        {
            NewRecipCommand = new RelayCommand(NewRecipient, CanAddNewRecipient);
        }

        private void InitializeEventHandlers()
        {
            SMSRecipients.CollectionChanged += SMSRecipsEventHandler;
            DataUL.Modem.SMSRecipients.CollectionChanged += SMSRecipsDataEventHandler;
        }

        #endregion PrivateMethods

        public SMSRecipientsViewModel(ULoggerMenuMainVM aRootVM)
            : base(aRootVM)
        {
            // Members must come first: InitializeEventHandlers subscribes to SMSRecipients, which
            // InitializeSMSRecipientsContainer(true) creates.
            InitializeMembers();
            InitializeCommands();
            InitializeEventHandlers();
        }
    }
}
