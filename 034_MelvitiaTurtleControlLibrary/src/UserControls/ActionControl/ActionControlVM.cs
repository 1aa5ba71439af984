/*
 * Base view model for a panel that runs one operation, adding a button command, a close-result
 * command and run-state flags on top of the step list. Derived classes do the work in
 * ActionButtonCommand, add steps through the list methods and finish with SetResult.
 * CloseResultCommand calls Reload, which clears the steps and returns the panel to its before-run
 * state.
 */
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.Resources;
using System;
using System.Windows.Threading;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    public abstract class ActionControlVM : ActionListVM
    {
        public RelayCommand ButtonCommand { get; private set; }
        public RelayCommand CloseResultCommand { get; private set; }

        // používá se , když záleží na pořadí příkazů v actions
        private bool isBeforeRun = false;
        public bool IsBeforeRun
        {
            get { return isBeforeRun; }
            protected set
            {
                isBeforeRun = value;
                OnPropertyChanged(nameof(IsBeforeRun));
            }
        }

        // používá se pro zobrazení stavu akce
        private bool isDone = false;
        /// <summary>
        /// The setter also raises IsDoneToString, so any text bound to it follows the result.
        /// </summary>
        public bool IsDone //Result (OK or FALSE)
        {
            get { return isDone; }
            private set
            {
                isDone = value;
                OnPropertyChanged(nameof(IsDone));
                OnPropertyChanged(nameof(IsDoneToString));
            }
        }

        private bool isCompleted = false;
        public bool IsCompleted //Action was completed
        {
            get { return isCompleted; }
            private set
            {
                isCompleted = value;
                OnPropertyChanged(nameof(IsCompleted));
            }
        }

        public string IsDoneToString
        {
            get
            {
                // Builds "- " plus the upper-cased localized done or fail text; while IsDone is
                // false, including before any run, it yields the fail text.
                string r = "- ";
                if (IsDone)
                {
                    r += StrLocal.FixCtrlLibStateDone.ToUpper();
                }
                else
                {
                    r += StrLocal.FixCtrlLibStateFail.ToUpper();
                }
                return r;
            }
        }

        public ActionControlVM() : base()
        {
            Initialization();
        }

        public ActionControlVM(Dispatcher aMainDispatcher) : base(aMainDispatcher)
        {
            Initialization();
        }

        void Initialization()
        {
            ButtonCommand = new RelayCommand(o => ActionButtonCommand(o));
            CloseResultCommand = new RelayCommand(o => Reload());
            // Reload is virtual and is called here from the constructor, so an override in a
            // derived class runs before that class's own constructor body has set its fields.
            Reload();
        }

        protected abstract void ActionButtonCommand(object o);

        protected override void Reload()
        {
            base.Reload();
            IsDone = false;
            IsCompleted = false;
            IsBeforeRun = true;
        }

        protected virtual void SetResult(bool isDone)
        {
            // IsDone is set before IsCompleted, so the result text is already current when
            // completion is announced.
            IsDone = isDone;
            IsCompleted = true;
        }
    }
}
