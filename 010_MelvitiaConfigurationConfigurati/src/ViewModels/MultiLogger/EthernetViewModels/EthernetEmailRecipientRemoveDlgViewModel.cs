/*
 * Backs the confirmation dialog for removing an email recipient. The caller fills
 * RecipientUsingInfo with texts about where the recipient is used and may replace SelectedRecip.
 * DescriptionVisibility shows the description only when that list is non-empty. OK has no
 * CanExecute condition, so it is always enabled, and both commands clear the parent's modal flag
 * and then run the caller's callback.
 */
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    public class EthernetEmailRecipientRemoveDlgViewModel
    {
        #region Fields
        private ConfCommonVM parent;
        private Action okAction;
        private Action cancelAction;
        #endregion

        #region Properties
        public ObservableCollection<string> RecipientUsingInfo { get; set; }

        public MsgRecipient SelectedRecip { get; set; }

        /// <summary>
        /// Computed on each read. The class raises no change notifications, so a binding sees the
        /// count as it was when it last read the property.
        /// </summary>
        public Visibility DescriptionVisibility
        {
            get
            {
                if (RecipientUsingInfo.Count > 0)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public ICommand CancelCommand { get; private set; }

        public ICommand OkCommand { get; private set; }
        #endregion

        #region Methods
        private void InitializeCommands()
        {
            CancelCommand = new RelayCommand(o =>
            {
                parent.RootMainViewModel.IsModalView = false;

                if (cancelAction != null)
                    cancelAction.Invoke();
            });

            OkCommand = new RelayCommand(o =>
            {
                parent.RootMainViewModel.IsModalView = false;

                if (okAction != null)
                    okAction.Invoke();
            });
        }
        #endregion

        #region Constructor
        public EthernetEmailRecipientRemoveDlgViewModel(ConfCommonVM aParent, Action aOkAction, Action aCancelAction)
        {
            parent = aParent;
            okAction = aOkAction;
            cancelAction = aCancelAction;

            RecipientUsingInfo = new ObservableCollection<string>();
            // Starts with a new recipient built from the parent's data, so SelectedRecip is not
            // null before the caller assigns one.
            SelectedRecip = new MsgRecipient(aParent.Data);

            InitializeCommands();
        }
        #endregion
    }
}
