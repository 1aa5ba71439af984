/*
 * Holds the code-behind of the settings view, whose tree binds to MenuItems on its data context.
 * It also holds a general ICommand that hands Execute and CanExecute to delegates given at
 * construction, and leaves the timing of re-checks to WPF's CommandManager.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Settings
{
    /// <summary>
    /// Interaction logic for the custom graph settings view.
    /// </summary>
    public partial class AllInOneGraphSettings : UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AllInOneGraphSettings()
        {
            InitializeComponent();
        }
    }
}

namespace Melvitia.Record.RecordGUI
{
    #region RelayCommand
    public class RelayCommand : ICommand
    {
        #region Fields


        /// <summary>
        /// Required action; the constructor guarantees it is never null.
        /// </summary>
        readonly Action<object> _execute;
        /// <summary>
        /// Optional predicate; null means the command is always enabled.
        /// </summary>
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        #region Constructors

        public RelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameters)
        {
            // A command built with the one-argument constructor has no predicate, so it reports
            // true for any parameter.
            return _canExecute == null ? true : _canExecute(parameters);
        }

        /// <summary>
        /// Handlers are attached to CommandManager.RequerySuggested, so WPF asks CanExecute again
        /// whenever it suggests a requery, and this class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameters)
        {
            // Execute does not consult _canExecute; it runs the action whenever it is called.
            _execute(parameters);
        }
        #endregion // ICommand Members
    }

    #endregion // RelayCommand
}
