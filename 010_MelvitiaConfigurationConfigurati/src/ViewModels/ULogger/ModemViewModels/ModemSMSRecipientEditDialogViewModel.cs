/*
 * View model for the dialog that edits or creates an SMS recipient, holding the recipient, a title
 * and a phone number helper. Both commands clear the root modal flag and then invoke the caller's
 * callback. OK is enabled only while Recip validates, so the caller must assign Recip before the
 * view queries the command.
 */
using System.Windows;
using System.Windows.Input;

using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.ConfigurationGUI.Resources;
using Melvitia.Configuration.ConfigurationGUI.Others;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
  public class ModemSMSRecipientEditDialogViewModel : ViewModelBase
  {
    private ConfCommonVM parent;
    private System.Action okAction;
    private System.Action cancelAction;

    public MsgRecipient Recip { get; set; }
    public string Title { get; set; }

    public ICommand CancelCommand { get; private set; }
    public ICommand OkCommand { get; private set; }

    public PhoneNumberHelper PhoneNumberInfoHelper { get; private set; }

    private void InitializeCommands()
    {
      this.CancelCommand = new RelayCommand(o =>
      {
        this.parent.RootMainViewModel.IsModalView = false;
        if (cancelAction != null)
        {
          cancelAction();
        }
      });

      this.OkCommand = new RelayCommand(o =>
      {
        this.parent.RootMainViewModel.IsModalView = false;
        if (okAction != null)
        {
          okAction();
        }
      },
    o => { return this.Recip.Validate(); });
    }
    public ModemSMSRecipientEditDialogViewModel(ConfCommonVM aParent, System.Action aOkAction, System.Action aCancelAction, bool aIsNewRecip = false)
    {
      this.parent = aParent;
      this.okAction = aOkAction;
      this.cancelAction = aCancelAction;
      // Defaults to the edit title; the new-recipient flag swaps in the other title.
      this.Title = StrLocal.EditDlgRecipSMSTitle;
      if (aIsNewRecip)
      {
        this.Title = StrLocal.NewDlgRecipSMSTitle;
      }
      // The helper is built from the root view model's VisionDM, so parent must be set first.
      PhoneNumberInfoHelper = new PhoneNumberHelper(this.parent.RootMainViewModel.VisionDM);
      this.InitializeCommands();
    }
  }
}
