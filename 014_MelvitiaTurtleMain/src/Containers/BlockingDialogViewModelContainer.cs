/*
 * Shows a modal yes/no or OK question through one shared dialog view model and makes the caller
 * wait for the answer. Show moves onto the UI dispatcher, sets title, message and buttons, then
 * runs a nested dispatcher frame so the window keeps handling input and drawing. Each button
 * callback stores its answer and ends that frame; the dialog is then hidden and the answer
 * returned.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.Containers
{
	/// <summary>
	/// The dialog over the whole desktop (BlockingDialogView): Show waits, with the window still drawn,
	/// until a button is pressed.
	/// </summary>
	public class BlockingDialogViewModelContainer : DialogViewModel
	{
		/// <summary>
		/// Created lazily under the lock below, so concurrent first calls get the same instance.
		/// </summary>
		private static BlockingDialogViewModelContainer instance;
		private static readonly object locker = new object();

		public static BlockingDialogViewModelContainer Instance
		{
			get
			{
				lock (locker)
				{
					if (instance == null)
						instance = new BlockingDialogViewModelContainer();
				}
				return instance;
			}
		}

		private BlockingDialogViewModelContainer()
			: base("", "")
		{
		}

		public DialegResultEnum Show(DialogModeEnum mode, string title, string message)
		{
			// Starts as No; only a button callback, captured by the lambdas below, overwrites it.
			DialegResultEnum result = DialegResultEnum.No;
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				var frame = new DispatcherFrame();
				this.Title = title;
				this.Message = message;
				this.InitNewDialog();
				if (mode == DialogModeEnum.Ok)
					this.Buttons.Add(new DialogButtonViewModel("Ok", o => { result = DialegResultEnum.Yes; frame.Continue = false; }));
				else
				{
					this.Buttons.Add(new DialogButtonViewModel("Yes", o => { result = DialegResultEnum.Yes; frame.Continue = false; }));
					this.Buttons.Add(new DialogButtonViewModel("No", o => { result = DialegResultEnum.No; frame.Continue = false; }));
				}
				// Blocks here until a callback sets Continue to false, while the dispatcher keeps
				// processing messages.
				Dispatcher.PushFrame(frame);
				this.IsVisible = false;
			}));
			return result;
		}
	}
}
