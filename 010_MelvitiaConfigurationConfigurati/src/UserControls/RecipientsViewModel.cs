/*
 * Presents the recipients of one message type as a checklist bound to a shared collection of
 * selected recipients. Each RecipientItem reads its check from that collection and changes it only
 * through the configuration's edit-mode check. The item list is rebuilt whenever the full
 * recipient collection changes. Any change to the selected collection makes every item re-read its
 * check, so changes made elsewhere show up here.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.UserControls
{
    /// <summary>
    /// Which of the device's recipients (of one message type) an event is sent to: each recipient with a check
    /// that adds it to or removes it from the event's recipient list.
    /// </summary>
    public class RecipientsViewModel : ViewModelBase
    {
        /// <summary>
        /// A recipient and whether the event is sent to it.
        /// </summary>
        public class RecipientItem : ViewModelBase
        {
            readonly RecipientsViewModel parent;
            public MsgRecipient Recipient { get; private set; }

            public bool IsSelected
            {
                // The check is not stored on the item; it is read from the parent's selected
                // collection on each access.
                get { return parent.selected.Contains(Recipient); }
                set
                {
                    // The change goes through FuncIsEditMode, so it happens only when editing is
                    // allowed. If editing is refused, the no-branch re-raises IsSelected so the
                    // checkbox goes back to the stored state.
                    parent.configuration.FuncIsEditMode(delegate
                    {
                        // A recipient is added only if it is not already in the list, so there are
                        // no duplicates. Removing a recipient that is not in the list does
                        // nothing.
                        if (value && !parent.selected.Contains(Recipient))
                            parent.selected.Add(Recipient);
                        else if (!value)
                            parent.selected.Remove(Recipient);
                        OnPropertyChanged(nameof(IsSelected));
                    }, delegate { OnPropertyChanged(nameof(IsSelected)); });
                }
            }

            public RecipientItem(RecipientsViewModel parent, MsgRecipient recipient)
            {
                this.parent = parent;
                Recipient = recipient;
            }
        }

        readonly ObservableCollection<MsgRecipient> all;
        readonly ObservableCollection<MsgRecipient> selected;
        readonly Configuration.Types.Configuration configuration;

        public ConfMenuMainVM RootMainViewModel { get; private set; }
        public MsgSendingType MessageType { get; private set; }
        public ObservableCollection<RecipientItem> Recipients { get; private set; }

        public RecipientsViewModel(ObservableCollection<MsgRecipient> all, ObservableCollection<MsgRecipient> selected, ConfMenuMainVM rootMainViewModel,
            Configuration.Types.Configuration configuration, MsgSendingType messageType)
        {
            this.all = all;
            this.selected = selected;
            this.configuration = configuration;
            RootMainViewModel = rootMainViewModel;
            MessageType = messageType;
            Recipients = new ObservableCollection<RecipientItem>();
            Refresh();
            // Any change to the full list, even one of another message type, rebuilds all items.
            all.CollectionChanged += (s, e) => Refresh();
            // Every item is notified, not only the changed one, because the handler does not look
            // at which recipient changed.
            selected.CollectionChanged += (s, e) => { foreach (var item in Recipients) item.OnPropertyChanged(nameof(RecipientItem.IsSelected)); };
        }

        void Refresh()
        {
            Recipients.Clear();
            // Only recipients of this page's message type are listed. A rebuild replaces every
            // item object.
            foreach (MsgRecipient recipient in all.Where(w => w.MessageType == MessageType))
                Recipients.Add(new RecipientItem(this, recipient));
        }
    }
}
