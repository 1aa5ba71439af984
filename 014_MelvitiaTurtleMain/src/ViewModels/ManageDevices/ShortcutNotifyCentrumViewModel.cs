/*
 * Keeps a short, self-expiring list of recent notifications, newest first. AddAction inserts items
 * on the UI thread. A background thread wakes every second and, under lockerActions, collects
 * items older than ShortcutViewSeconds. It removes them through the dispatcher, then shows the
 * panel while items remain or the communication service flag is set.
 */
#region Using directives

using Melvitia.MSXUtils;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;

#endregion Using directives


namespace Melvitia.Turtle.Main.ViewModels.ManageDevices
{
    public class ShortcutNotifyCentrumViewModel : ViewModelBase
    {
        #region Fields

        private Thread manager;
        /// <summary>
        /// Guards actions between the worker thread and the dispatcher calls.
        /// </summary>
        private object lockerActions;

        #endregion Fields

        #region Properties

        private ObservableCollection<NotifyCentrumItemModel> actions;
        private bool isCommSerUnavailable;
        private bool isVisible;

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; this.OnPropertyChanged("IsVisible"); }
        }
        public bool IsCommSerUnavailable
        {
            get { return this.isCommSerUnavailable; }
            set
            {
                this.isCommSerUnavailable = value;
                this.OnPropertyChanged("IsCommSerUnavailable");
            }
        }
        public ObservableCollection<NotifyCentrumItemModel> Actions
        {
            get { return this.actions; }
        }

        #endregion Properties

        #region Constructor

        public ShortcutNotifyCentrumViewModel()
        {
            this.IsVisible = false;
            this.lockerActions = new Object();
            this.actions = new ObservableCollection<NotifyCentrumItemModel>();
            this.manager = new Thread(new ParameterizedThreadStart(this.Work))
            {
                Name = "manager shortcut notify center",
                IsBackground = true
            };
            this.manager.Start();
        }

        #endregion Constructor

        #region Methods

        private void Work(object obj)
        {
            while (true)
            {
                Thread.Sleep(1000);
                List<NotifyCentrumItemModel> toRemove = new List<NotifyCentrumItemModel>();
                lock (this.lockerActions)
                {
                    // Items are only collected here, because removing them inside the foreach
                    // would throw when the collection changes while being enumerated.
                    foreach (NotifyCentrumItemModel action in this.actions)
                    {
                        // Without program settings, nothing expires. For example, with
                        // ShortcutViewSeconds at 10, an item stamped at T is removed on the first
                        // tick after T+10 s.
                        if (ProgramSettingsContainer.ProgramSettings != null)
                            if (action.Time < DateTime.Now.AddSeconds(-ProgramSettingsContainer.ProgramSettings.ShortcutViewSeconds))
                                toRemove.Add(action);
                    }
                }
                foreach (NotifyCentrumItemModel item in toRemove)
                {
                    if (Application.Current != null)
                        Application.Current.Dispatcher.Invoke(new Action(() => { lock (this.lockerActions) { this.actions.Remove(item); } }));
                }

                // IsCommSerUnavailable keeps the panel shown even when the list is empty.
                this.IsVisible = (this.actions.Count != 0 || this.IsCommSerUnavailable);
            }
        }

        public void AddAction(NotifyCentrumItemModel action)
        {
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        lock (this.lockerActions)
                        {
                            // Inserting at index 0 keeps the newest item at the top. Without an
                            // Application, the item is dropped.
                            this.actions.Insert(0, action);
                        }
                    }));
            }
        }

        public RelayCommand GoToNotifyCentrumCommand
        {
            get
            {
                // A new RelayCommand is built on each get, and it opens the full notify centrum.
                return new RelayCommand(o =>
                    {
                        ManageDeviceViewModelContainer.Instance.ShowNotifyCentrum();
                    });
            }
        }

        #endregion Methods
    }
}
