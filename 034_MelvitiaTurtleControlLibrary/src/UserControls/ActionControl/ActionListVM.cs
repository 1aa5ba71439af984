/*
 * Keeps the observable list of steps shown for an operation and the step most recently added,
 * which derived classes update as work goes on. When built with a dispatcher, every change to the
 * collection goes through that dispatcher's synchronous Invoke, so code on another thread can
 * still add or clear steps in a list bound to the UI.
 */
using Melvitia.GUICompoment.MVVMCommon;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;

namespace Melvitia.Turtle.ControlLibrary.UserControls.ActionControl
{
    public abstract class ActionListVM : ViewModelBase
    {
        private ObservableCollection<ActionStateVM> actions;
        public ObservableCollection<ActionStateVM> Actions
        {
            get { return actions; }
            set
            {
                actions = value;
                OnPropertyChanged(nameof(Actions));
            }
        }

        /// <summary>
        /// Points at the last step added by NewAction and is replaced on each call; Reload clears
        /// the list but leaves this reference in place.
        /// </summary>
        protected ActionStateVM actualAction;

        private Dispatcher mainDispatcher = null;

        public ActionListVM() : base()
        {
            actions = new ObservableCollection<ActionStateVM>();
        }

        public ActionListVM(Dispatcher aMainDispatcher)
        {
            mainDispatcher = aMainDispatcher;
            // The field is assigned directly, so no Actions change notification is raised during
            // construction.
            if (mainDispatcher != null) mainDispatcher.Invoke(() => actions = new ObservableCollection<ActionStateVM>());
            else actions = new ObservableCollection<ActionStateVM>();
        }

        protected virtual void Reload()
        {
            if (mainDispatcher != null) mainDispatcher.Invoke(() => this.Actions.Clear());
            else this.Actions.Clear();
        }

        protected void NewAction(string desc)
        {
            actualAction = new ActionStateVM(desc);
            if (mainDispatcher != null) mainDispatcher.Invoke(() => this.Actions.Add(actualAction));
            else this.Actions.Add(actualAction);
        }

        protected void NewAction(string desc, byte progress)
        {
            actualAction = new ActionStateVM(desc);
            // Shows the progress bar for this step only; the other overload leaves it at the
            // Hidden default set by ActionStateVM.
            actualAction.ProgressVisibility = Visibility.Visible;
            actualAction.ProgressValue = progress;
            if (mainDispatcher != null) mainDispatcher.Invoke(() => this.Actions.Add(actualAction));
            else this.Actions.Add(actualAction);
        }
    }
}
