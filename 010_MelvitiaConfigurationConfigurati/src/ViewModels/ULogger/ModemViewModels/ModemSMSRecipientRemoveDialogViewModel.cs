/*
 * View model for confirming the removal of an SMS recipient. It exposes a collection of strings
 * describing where the recipient is used, and a description that is shown only when that
 * collection has entries. Both commands clear the root modal flag and then invoke the caller's
 * callback. SelectedRecip starts as a new MsgRecipient built from the parent's Data.
 */
using System.Windows;
using System.Windows.Input;
using System.Collections.ObjectModel;

using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.Types;


namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.ULogger.ModemViewModels
{
  public class ModemSMSRecipientRemoveDialogViewModel : ViewModelBase
  {
    private ConfCommonVM parent;
    private System.Action okAction;
    private System.Action cancelAction;

    public ObservableCollection<string> RecipientUsingInfo { get; set; }

    public MsgRecipient SelectedRecip { get; set; }

    /// <summary>
    /// Computed on each read, and this class raises no change notification for it, so
    /// RecipientUsingInfo should be filled before the view reads this property.
    /// </summary>
    public Visibility DescriptionVisibility
    {
      get 
      {
        if (RecipientUsingInfo.Count > 0)
        {
          return Visibility.Visible;
        }
        else
        {
          return Visibility.Collapsed;
        }
      }
    }

    public ICommand CancelCommand { get; private set; }
    public ICommand OkCommand { get; private set; }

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

      // Unlike the edit dialog, no can-execute predicate is passed here.
      this.OkCommand = new RelayCommand(o =>
      {
        this.parent.RootMainViewModel.IsModalView = false;
        if (okAction != null)
        {
          okAction();
        }
      });
    }
    public ModemSMSRecipientRemoveDialogViewModel(ConfCommonVM aParent, System.Action aOkAction, System.Action aCancelAction)
    {
      this.parent = aParent;
      this.okAction = aOkAction;
      this.cancelAction = aCancelAction;
      this.RecipientUsingInfo = new ObservableCollection<string>();
      // A placeholder recipient tied to the parent's data; the caller can replace it through the
      // public setter.
      this.SelectedRecip = new MsgRecipient(aParent.Data);
      this.InitializeCommands();
    }

  }
}
