/*
 * Holds the program-wide single instances: the desktop view model, the notify centre and its short
 * view. NotifyCentrum.AddAction writes each action to the log file and inserts it at the front of
 * BindActions. It then forwards the action to the short view, which is created lazily under a lock
 * on first access.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Melvitia.Turtle.Main.Models;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels;
using Melvitia.Turtle.Main.ViewModels.ManageDevices;

namespace Melvitia.Turtle.Main.Containers
{
	/// <summary>The desktop's view model</summary>
	internal static class DesktopViewModelContainer
	{
		private static readonly DesktopViewModel instance = new DesktopViewModel();

		public static DesktopViewModel Instance
		{
			get { return instance; }
		}
	}

	/// <summary>The notify centre: every action of the program, newest first</summary>
	public static class NotifyCentrumContainer
	{
		private static readonly NotifyCentrum notifyCentrum = new NotifyCentrum();

		public static NotifyCentrum NotifyCentrum
		{
			get { return notifyCentrum; }
		}
	}

	public class NotifyCentrum
	{
		private readonly object locker = new object();

		public NotifyCentrum()
		{
			BindActions = new ObservableCollection<NotifyCentrumItemModel>();
		}

		public ObservableCollection<NotifyCentrumItemModel> BindActions { get; private set; }

		/// <summary>Adds an action to the centre and shows it shortly on the desktop</summary>
		public void AddAction(NotifyCentrumItemModel action)
		{
			LoggingCommProgram.SaveTextToFile(string.Format("{0}: {1} {2}", action.Level, action.Title, action.Description));
			// Inserting at index 0 keeps the newest entry first; the lock serialises inserts from
			// different callers.
			Action add = () => { lock (locker) { BindActions.Insert(0, action); } };
			// Application.Current is null outside a running WPF application, so the insert then
			// runs on the calling thread instead of the dispatcher.
			if (Application.Current != null)
				Application.Current.Dispatcher.Invoke(add);
			else
				add();
			ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum.AddAction(action);
		}
	}

	/// <summary>The short view of the newest actions</summary>
	public static class ShortcutNotifyCentrumContainer
	{
		private static ShortcutNotifyCentrumViewModel shortcutNotifyCentrum;
		private static readonly object locker = new object();

		public static ShortcutNotifyCentrumViewModel ShortcutNotifyCentrum
		{
			get
			{
				lock (locker)
				{
					if (shortcutNotifyCentrum == null)
						shortcutNotifyCentrum = new ShortcutNotifyCentrumViewModel();
				}
				return shortcutNotifyCentrum;
			}
		}
	}
}
