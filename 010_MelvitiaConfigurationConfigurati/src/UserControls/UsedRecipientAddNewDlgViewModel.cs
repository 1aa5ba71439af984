/*
 * View model for a two-part recipient dialog: a selection part, and a part for entering one new
 * recipient. The constructor keeps the caller's recipient list and wires the commands.
 * NewRecipCommand builds a fresh recipient, gives it the first free ID and shows the new part.
 * NewRecipOkCommand is enabled only while that recipient validates; it marks the recipient used,
 * appends it to the caller's list and returns to the selection part. OkAction and CancelAction are
 * called directly, so the owner assigns them before OK or Cancel can run.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.ConfigurationGUI.Others;

namespace Melvitia.Configuration.ConfigurationGUI.UserControls
{
    public class UsedRecipientAddNewDlgViewModel : Melvitia.GUICompoment.MVVMCommon.ModelBase
    {
        #region declarations  

        public MsgRecipient Recipient
        {
            get
            {
                return recipient;
            }
            set
            {
                
                // Equality here is reference equality, so reassigning the same instance raises no
                // change notification.
                if (recipient == value)
                {
                    return;
                    
                }
                recipient = value;
                OnPropertyChanged("Recipient");
            }
        }

        public ObservableCollection<MsgRecipient> SourceRecipientsList { get; set; }

        public String AddressTitle
        {
            get
            {
                // Any message type other than eml gets the SMS title.
                if (Recipient.MessageType.Equals(MsgSendingType.eml))
                    return Resources.StrLocal.RecipientAddressTitleEmail;
                else
                    return Resources.StrLocal.RecipientAddressTitleSMS;
            }
        }
        public String AddressWatermarkInfo
        {
            get
            {
                if (Recipient.MessageType.Equals(MsgSendingType.eml))
                    return "local@example.com";
                else
                    return PhoneNumberInfoHelper.PhoneNumberPlusCharRequiredInfoExample;
            }
        }
        public PhoneNumberHelper PhoneNumberInfoHelper { get; private set; }
        /// <summary>
        /// Only sms shows the watermark help; eml and any other type do not.
        /// </summary>
        public bool AddressWatermarkHelpAvailable
        {
            get
            {
                return Recipient.MessageType.Equals(MsgSendingType.sms);
            }
        }

        public bool NewPartVisible
        {
            get
            {
                // This is computed from dialogPart, so it raises no notification of its own;
                // callers that change dialogPart raise it.
                return (dialogPart.Equals(DialogParts.newpart));
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// find free id for new recipient
        /// </summary>
        private byte FindFreeRecipID()
        {
            byte id = 0;
            // Returns the lowest ID from 0 to 3 not yet in the list. For example, with IDs {0, 1,
            // 3} it returns 2, and with all four taken it returns 4.
            while ((id < 4) && (SourceRecipientsList.FirstOrDefault(o => o.ID == id) != null))
            {
                id++;
            }
            return id;
        }

        private void NewRecipRequest(Types.Configuration aConf, MsgSendingType aMsgType)
        {
            //Add new part
            Recipient = new MsgRecipient(aConf, aMsgType);
            Recipient.ID = FindFreeRecipID();
            dialogPart = DialogParts.newpart;
            // Needed because NewPartVisible is computed; without it the view keeps showing the
            // previous part.
            OnPropertyChanged("NewPartVisible");
        }

        private void NewRecipOkWork(object o)
        {
            Recipient.IsUsed = true;
            // This is the list passed to the constructor, so the owner sees the new recipient
            // without copying it back.
            SourceRecipientsList.Add(Recipient);
            SwitchToSelectionPart();
        }

        private void SwitchToSelectionPart()
        {
            dialogPart = DialogParts.selectionpart;
            OnPropertyChanged("NewPartVisible");
        }

        private bool RecipientValidationWork(object o)
        {
            // Used as the can-execute check of NewRecipOkCommand, so OK stays disabled until the
            // recipient validates.
            return Recipient.Validate();
        }

        private bool CanBeNewRecipAdded(object o)
        {
            // The limit of four matches the four IDs (0 to 3) that FindFreeRecipID hands out.
            return (SourceRecipientsList.Count < 4);
        }


        #endregion

        #region commands

        #region outside control commands
        public Action OkAction { get; set; }
        public Action CancelAction { get; set; }


        public RelayCommand OkCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        #endregion outside control commands

        #region inside control commands
        public RelayCommand NewRecipCommand { get; set; }
        public RelayCommand NewRecipOkCommand { get; set; }
        public RelayCommand NewRecipCancelCommand { get; set; }

        #endregion inside control commands
        #endregion commands


        public UsedRecipientAddNewDlgViewModel(ObservableCollection<MsgRecipient> aSourceRecipList, MsgSendingType aMsgType, Types.Configuration aConf,
            VisionDataModel.VisionDataModel aVisionDM)
        {
            PhoneNumberInfoHelper = new PhoneNumberHelper(aVisionDM);
            SourceRecipientsList = aSourceRecipList;
            
            // Gives Recipient a message type from the start, so AddressTitle and the other
            // computed properties can read it before any new recipient is requested.
            Recipient = new MsgRecipient(aConf, aMsgType);

            OkCommand = new RelayCommand((o) => { OkAction(); });
            CancelCommand = new RelayCommand((o) => { CancelAction(); });

            // The lambda captures aConf and aMsgType, so every new recipient uses the
            // constructor's configuration and type.
            NewRecipCommand = new RelayCommand((o) => { NewRecipRequest(aConf, aMsgType); }, CanBeNewRecipAdded);
            NewRecipOkCommand = new RelayCommand(NewRecipOkWork, RecipientValidationWork);
            NewRecipCancelCommand = new RelayCommand((o) => { SwitchToSelectionPart(); });
            dialogPart = DialogParts.selectionpart;            
        }


        #region data

        enum DialogParts : int { selectionpart, newpart }

        MsgRecipient recipient;

        
        DialogParts dialogPart;

        #endregion data
        
    }
}
