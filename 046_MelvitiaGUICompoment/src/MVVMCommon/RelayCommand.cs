/*
 * Turns delegates into a WPF command: Execute runs the action, CanExecute runs the optional
 * predicate and is true without one, and CanExecuteChanged hooks CommandManager.RequerySuggested,
 * so WPF re-asks CanExecute on its own requery cues.
 */
using System;
using System.Windows.Input;

namespace Melvitia.GUICompoment.MVVMCommon
{
	public class RelayCommand : ICommand
	{
		#region Fields

		private readonly Action<object> _execute;
		private readonly Predicate<object> _canExecute;

		#endregion Fields

		#region Constructors

		public RelayCommand(Action<object> execute) : this(execute, null)
		{
		}

		public RelayCommand(Action<object> execute, Predicate<object> canExecute)
		{
			// A null action is refused here, since it would otherwise fail only on the first
			// Execute.
			if (execute == null) { throw new ArgumentNullException("execute"); }

			_execute = execute;
			_canExecute = canExecute;
		}

		#endregion Constructors

		#region ICommand Members
		public bool CanExecute(object parameters)
		{
			return _canExecute == null ? true : _canExecute(parameters);
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameters)
		{
			_execute(parameters);
		}

		#endregion ICommand Members
	}
}
