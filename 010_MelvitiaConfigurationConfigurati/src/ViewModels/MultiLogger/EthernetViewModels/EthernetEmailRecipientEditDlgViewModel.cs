/*
 * Backs the dialog that edits an existing email recipient or creates a new one; aIsNewRecip
 * chooses only the title. The caller assigns Recip. OK is enabled only while Recip.Validate()
 * succeeds, and both commands clear the parent's modal flag before running the caller's callback.
 */
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.Types;
using Melvitia.GUICompoment.MVVMCommon;
using System;
using System.Windows.Input;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.MultiLogger.EthernetViewModels
{
    public class EthernetEmailRecipientEditDlgViewModel
    {
        #region Fields
        private ConfCommonVM parent;
        private Action okAction;
        private Action cancelAction;
        #endregion

        #region Properties
        /// <summary>
        /// Must be assigned before the OK command's CanExecute is queried, since that calls
        /// Recip.Validate() directly.
        /// </summary>
        public MsgRecipient Recip { get; set; }

        public string Title { get; set; }

        public string AddressWatermarkInfo
        {
            // A fixed sample address returned as the address watermark.
            get { return "local@example.com"; }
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
            }, o =>
            {
                return Recip.Validate();
            });
        }
        #endregion

        #region Constructor
        public EthernetEmailRecipientEditDlgViewModel(ConfCommonVM aParent, Action aOkAction, Action aCancelAction, bool aIsNewRecip = false)
        {
            parent = aParent;
            okAction = aOkAction;
            cancelAction = aCancelAction;

            // The edit title is the default and is replaced with the new-recipient title when
            // aIsNewRecip is true.
            Title = StrLocal.EditDlgRecipEmailTitle;
            if (aIsNewRecip)
                Title = StrLocal.NewDlgRecipEmailTitle;

            InitializeCommands();
        }
        #endregion
    }
}
