/*
 * Asks the user how to proceed when stored measurements must be erased before a configuration
 * write, offering delete-and-write, download-and-write and cancel.
 */
#region Using directives

using Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls;
using System;
using System.Windows;

#endregion Using directives


namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    internal class MustDeleteRecordDialogViewModel: DialogViewModel
    {
        public MustDeleteRecordDialogViewModel(Action<object> firstButtonAction, Action<object> secondButtonAction, Action<object> thirdButtonAction)
            : base("It's necesary to delete memory of measured values before configuration writing.", "")
        {
            this.InitNewDialog();
            Application.Current.Dispatcher.Invoke(new Action(() => { this.MessageContent = new MustDeleteRecordDialogPnl(); }));

            // Each button runs its caller's action first and then hides the dialog, so an
            // exception from the action leaves the dialog visible.
            this.Buttons.Add(new DialogButtonViewModel("Delete & write", o => { firstButtonAction(o); this.IsVisible = false; }));
            this.Buttons.Add(new DialogButtonViewModel("Download & write", o => { secondButtonAction(o); this.IsVisible = false; }));
            this.Buttons.Add(new DialogButtonViewModel("Cancel", o => { thirdButtonAction(o); this.IsVisible = false; }));
        }
    }
}
