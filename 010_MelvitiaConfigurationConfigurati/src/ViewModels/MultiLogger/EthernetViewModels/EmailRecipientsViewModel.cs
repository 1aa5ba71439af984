/*
 * Manages the e-mail recipient list of the Multilogger's XPort settings. New and edit open the
 * same edit dialog as the modal view and work on a separate MsgRecipient. That object is added to
 * the list, or handed to AssignFrom on the original, only when the dialog runs its confirm action.
 * Remove first builds a readable list of every place the recipient is used, then shows a confirm
 * dialog. Its action strips the recipient from all those lists, matched by ID, and from the
 * recipient list. Both paths pass the configuration's edit-mode check first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.EthernetViews;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.Types.Multilogger;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    /// <summary>
    /// E-mail recipients page: the device's recipient list. A recipient is added or edited in the edit dialog;
    /// removing one lists where it is used (channel alarms, memory occupation, system failure, keep-alive) and,
    /// when confirmed, takes it out of those lists too.
    /// </summary>
    internal class EmailRecipientsViewModel : MultiLoggerConfCommonVM
    {
        /// <summary>
        /// The working object of the edit dialog currently open. It is overwritten by each new
        /// dialog, and the confirm lambdas read this field when they run.
        /// </summary>
        private MsgRecipient recip;

        public ObservableCollection<MsgRecipient> Recipients { get { return DataML.XPort.Email.Recipients; } }

        public RelayCommand NewRecipCommand { get; private set; }
        public RelayCommand EditRecipCommand { get; private set; }
        public RelayCommand RemoveRecipCommand { get; private set; }

        public EmailRecipientsViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            NewRecipCommand = new RelayCommand(o => ShowEditDialog(null));
            // Edit and remove are enabled only when the command parameter is a MsgRecipient.
            EditRecipCommand = new RelayCommand(o => ShowEditDialog(o as MsgRecipient), o => o is MsgRecipient);
            RemoveRecipCommand = new RelayCommand(o => RemoveRecipient(o as MsgRecipient), o => o is MsgRecipient);
        }

        /// <summary>
        /// IDs are tried from 0 upward, so the smallest unused ID is returned. Example: IDs 0, 1
        /// and 3 give 2; an empty list gives 0.
        /// </summary>
        private byte FindFreeRecipID()
        {
            byte id = 0;
            while (Recipients.Any(w => w.ID == id))
                id++;
            return id;
        }

        private void ShowEditDialog(MsgRecipient aRecipient)
        {
            DataML.FuncIsEditMode(() =>
            {
                // The dialog is built later on the main dispatcher, while IsModalView is set at
                // once. The modal area is therefore switched on before its content is assigned.
                RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                {
                    EthernetEmailRecipientEditDlgViewModel recipVM;
                    if (aRecipient == null)
                    {
                        // A new recipient gets a free ID but joins Recipients only through the
                        // dialog's confirm action. A cancelled dialog leaves the list unchanged.
                        recip = new MsgRecipient(DataML, MsgSendingType.eml) { ID = FindFreeRecipID() };
                        recipVM = new EthernetEmailRecipientEditDlgViewModel(this, () => Recipients.Add(recip), null, true);
                    }
                    else
                    {
                        // Edits go to a copy, so the original changes only when the confirm action
                        // calls AssignFrom.
                        recip = aRecipient.CreateNewAndCopy();
                        recipVM = new EthernetEmailRecipientEditDlgViewModel(this, () => aRecipient.AssignFrom(recip), null);
                    }
                    recipVM.Recip = recip;
                    RootMainViewModel.ModalView = new EthernetEmailRecipientEditDlg() { DataContext = recipVM };
                }));
                RootMainViewModel.IsModalView = true;
            }, () => { });
        }

        /// <summary>
        /// Matching is by ID, not by reference, so an entry is found even when a list holds a
        /// different object with the same ID.
        /// </summary>
        private static bool Contains(ObservableCollection<MsgRecipient> aList, MsgRecipient aRecipient)
        {
            return aList.Any(w => w.ID == aRecipient.ID);
        }

        private static void Remove(ObservableCollection<MsgRecipient> aList, MsgRecipient aRecipient)
        {
            // Only the first entry with that ID is removed. If none matches, nothing happens.
            MsgRecipient used = aList.FirstOrDefault(w => w.ID == aRecipient.ID);
            if (used != null)
                aList.Remove(used);
        }

        private void RemoveRecipient(MsgRecipient aRecipient)
        {
            DataML.FuncIsEditMode(() =>
            {
                var usingInfo = new ObservableCollection<string>();
                foreach (ChannelMultilogger ch in DataML.Channels)
                {
                    for (int i = 0; i < ch.Alarms.Length; i++)
                    {
                        // Alarms are labelled by position: index 0 is I, and any other index is
                        // II.
                        string alarm = StrLocal.AlarmStr + (i == 0 ? " I" : " II");
                        if (Contains(ch.Alarms[i].AlarmEmailSending.SendOnBeginning, aRecipient))
                            usingInfo.Add(string.Format(StrLocal.UsedRecipOnChanOnBeginInfo, ch.Number, alarm));
                        // Expiration recipients are reported only when expiration sending is in
                        // use. The removal below clears both lists in every case.
                        if (ch.Alarms[i].AlarmEmailSending.SendOnExpirationIsUsed && Contains(ch.Alarms[i].AlarmEmailSending.SendOnExpiration, aRecipient))
                            usingInfo.Add(string.Format(StrLocal.UsedRecipOnChanOnExpInfo, ch.Number, alarm));
                    }
                }
                if (Contains(DataML.XPort.Email.MemoryOccupancyAlarmRecipients.SendOnBeginning, aRecipient))
                    usingInfo.Add(StrLocal.MemLimAlarmOnBegin);
                if (Contains(DataML.XPort.Email.SystemErrorAlarmRecipients.SendOnBeginning, aRecipient))
                    usingInfo.Add(StrLocal.SysAlarmOnBegin);
                if (Contains(DataML.XPort.Email.KeepAliveRecipients.SendOnBeginning, aRecipient))
                    usingInfo.Add(StrLocal.KeepAliveEmail);

                // The usage list is complete before the dialog is built. If it is empty, the
                // dialog still opens.
                RootMainViewModel.MainDispatcher.BeginInvoke(new Action(() =>
                {
                    var recipVM = new EthernetEmailRecipientRemoveDlgViewModel(this, () =>
                    {
                        foreach (ChannelMultilogger ch in DataML.Channels)
                        {
                            foreach (AlarmMultilogger al in ch.Alarms)
                            {
                                Remove(al.AlarmEmailSending.SendOnBeginning, aRecipient);
                                Remove(al.AlarmEmailSending.SendOnExpiration, aRecipient);
                            }
                        }
                        Remove(DataML.XPort.Email.MemoryOccupancyAlarmRecipients.SendOnBeginning, aRecipient);
                        Remove(DataML.XPort.Email.SystemErrorAlarmRecipients.SendOnBeginning, aRecipient);
                        Remove(DataML.XPort.Email.KeepAliveRecipients.SendOnBeginning, aRecipient);
                        // The recipient is removed from the main list by reference, after all the
                        // ID-based removals elsewhere.
                        Recipients.Remove(aRecipient);
                    }, null);
                    recipVM.RecipientUsingInfo = usingInfo;
                    recipVM.SelectedRecip = aRecipient;
                    RootMainViewModel.ModalView = new EthernetEmailRecipientRemoveDlg() { DataContext = recipVM };
                }));
                RootMainViewModel.IsModalView = true;
            }, () => { });
        }
    }
}
