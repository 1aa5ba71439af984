/*
 * Shows a countdown dialog that leaves configuration automatically unless the user picks a button
 * in time. A background thread updates SecondToLeave until the timeout runs out or a button is
 * pressed. It then hides the dialog, and if no button was pressed, it calls the leave action and
 * posts a notice to the notify centrum. The leaveSync lock decides which side wins, so a late
 * button click and the automatic leave do not both run.
 */
#region Using directives

using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.Views.DialogViews.DialogPartPnls;
using System;
using System.Threading;
using System.Windows;

#endregion Using directives


namespace Melvitia.Turtle.Main.ViewModels.DialogViewModels
{
    public class TimeoutDialogViewModel : DialogViewModel
    {
        #region Attributes

        private byte timeout;
        private byte secondToLeave;
        public byte SecondToLeave
        {
            get { return this.secondToLeave; }
            set 
            {
                if (this.secondToLeave != value)
                {
                    this.secondToLeave = value;
                    this.OnPropertyChanged("SecondToLeave");
                }
            }
        }
        private Thread timer;
        private DateTime initDateTime;
        /// <summary>
        /// Stays true until a button is pressed. Both the worker loop and its final decision read
        /// it.
        /// </summary>
        private bool automaticlyLeft;
        /// <summary>
        /// Set by the worker once it commits to the automatic leave. After that, the buttons return
        /// without doing anything.
        /// </summary>
        private bool autoLeaveStarted;
        private readonly object leaveSync = new object();

        Action<object> leaveButtonAction;

        #endregion Attributes

        public TimeoutDialogViewModel(string title, string message, byte timeout, Action<object> continueButtonAction, Action<object> leaveButtonAction)
            : base(title, message)
        {
            this.InitNewDialog();
            Application.Current.Dispatcher.Invoke(new Action(() => { this.MessageContent = new TimeoutDialogPnl(); }));

            this.automaticlyLeft = true;
            this.timeout = timeout;
            this.leaveButtonAction = leaveButtonAction;

            this.Buttons.Add(new DialogButtonViewModel("Continue configure", o => { lock (this.leaveSync) { if (this.autoLeaveStarted) return; this.automaticlyLeft = false; } continueButtonAction(o); }));
            this.Buttons.Add(new DialogButtonViewModel("Leave configuration", o => { lock (this.leaveSync) { if (this.autoLeaveStarted) return; this.automaticlyLeft = false; } this.leaveButtonAction(o); }));

            this.initDateTime = DateTime.Now;
            this.timer = new Thread(new ParameterizedThreadStart(this.Work))
            {
                IsBackground = true,
                Name = "timerTimeoutDialogThread"
            };
            this.timer.Start();
        }


        private void Work(object obj)
        {
            while ((DateTime.Now - this.initDateTime).TotalSeconds < this.timeout && this.automaticlyLeft) // settings in seconds
            {
                // For example, a timeout of 30 with 12.4 s elapsed gives 17.6, which the byte cast
                // turns into 17. Sleeping 450 ms refreshes the count about twice a second.
                this.SecondToLeave = (byte)(this.timeout - (DateTime.Now - this.initDateTime).TotalSeconds);
                System.Threading.Thread.Sleep(450);
            }
            // Reached both on timeout and after a button press, so the dialog is hidden either
            // way.
            this.IsVisible = false;

            bool leave;
            lock (this.leaveSync)
            {
                leave = this.automaticlyLeft;
                this.autoLeaveStarted = leave;
            }
            if (leave)
            {
                this.leaveButtonAction(null);
                NotifyCentrumContainer.NotifyCentrum.AddAction(new NotifyCentrumItemModel(ActionLevelEnum.information, "Automaticly left configuration.") { Description = "Dont changed any values for " + ProgramSettingsContainer.ProgramSettings.Config.EditModeTimeout + "min therefore left configuration." });
            }
        }
    }
}
