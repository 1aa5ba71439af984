using System.Collections.ObjectModel;
using System.Linq;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    /// <summary>
    /// E-mail recipients page: the device's recipient list, a recipient added or removed.
    /// </summary>
    internal class EmailRecipientsViewModel : MultiLoggerConfCommonVM
    {
        private MsgRecipient selectedRecipient;

        public ObservableCollection<MsgRecipient> Recipients { get { return DataML.XPort.Email.Recipients; } }

        public MsgRecipient SelectedRecipient
        {
            get { return selectedRecipient; }
            set { selectedRecipient = value; OnPropertyChanged(nameof(SelectedRecipient)); }
        }

        public RelayCommand AddRecipientCommand { get; private set; }
        public RelayCommand RemoveRecipientCommand { get; private set; }

        public EmailRecipientsViewModel(MultiLoggerMenuMainVM rootMainViewModel) : base(rootMainViewModel)
        {
            AddRecipientCommand = new RelayCommand(o =>
            {
                DataML.FuncIsEditMode(delegate
                {
                    byte id = 0;
                    while (Recipients.Any(w => w.ID == id))
                        id++;
                    var recipient = new MsgRecipient(DataML, MsgSendingType.eml) { ID = id };
                    Recipients.Add(recipient);
                    SelectedRecipient = recipient;
                }, delegate { });
            });
            RemoveRecipientCommand = new RelayCommand(o =>
            {
                DataML.FuncIsEditMode(delegate
                {
                    Recipients.Remove(SelectedRecipient);
                    SelectedRecipient = null;
                }, delegate { });
            }, o => SelectedRecipient != null);
        }
    }
}
