/*
 * Shows a PIN entry dialog that runs a caller action only when the entered PIN matches the
 * expected value. The view binds PIN and IsWrongPIN. Ok compares the entry, while Cancel always
 * runs its action and closes.
 */
#region Using directives

using Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls;
using System;
using System.Windows;

#endregion Using directives


namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    internal class PINDialogViewModel : DialogViewModel
    {
        private UInt16? pin;
        public UInt16? PIN
        {
            get { return this.pin; }
            set { this.pin = value; this.OnPropertyChanged("PIN"); }
        }
        private bool isWrongPIN;
        public bool IsWrongPIN
        {
            get { return this.isWrongPIN; }
            set { this.isWrongPIN = value; this.OnPropertyChanged("IsWrongPIN"); }
        }

        public PINDialogViewModel(string title, string message, UInt16 pin, Action<object> cancelButtonAction, Action<object> okCorrectlyPinButtonAction)
            : base(title, message)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => { this.MessageContent = new PINDialogPnl(); }));

            this.Message = message;

            this.InitNewDialog();
            this.IsWrongPIN = false;

            DialogButtonViewModel okButton = new DialogButtonViewModel("Ok", o =>
            {
                // An empty entry (null) fails the same way as a wrong number. For example,
                // expected 1234 and typed 1243 sets IsWrongPIN, and the dialog stays open for
                // another try.
                if (this.PIN.HasValue && this.PIN.Value == pin)
                {
                    okCorrectlyPinButtonAction(o);
                    this.IsVisible = false;
                }
                else
                    this.IsWrongPIN = true;
            });
            this.Buttons.Add(okButton);
            this.Buttons.Add(new DialogButtonViewModel("Cancel", o => { cancelButtonAction(o); this.IsVisible = false; }));

            // OkCommand exposes the Ok button's own command, so invoking it from the view runs the
            // same PIN check.
            this.OkCommand = okButton.ButtonCommand;
        }


        public System.Windows.Input.ICommand OkCommand { get; private set; }
    }
}
