/*
 * Holds the shared state of the configuration editor: the configuration being edited, the menu
 * tree, the view/edit state and an inactivity timer. The constructor picks behaviour from the view
 * mode and installs a FuncIsEditMode callback on the configuration that decides whether an edit
 * may go ahead. In lockEdit mode, consent comes through IsEditModeDelegate, which switches State
 * to edit and starts the change timeout. The timeout worker polls the configuration's
 * TimeOfLastPropertyChanged once a second and raises ChangeTimeoutEvent when the idle gap reaches
 * the limit in minutes. Commands forward to the public delegate fields, which must be assigned
 * before the commands run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Markup;
using System.Xaml;
using System.ComponentModel;
using System.Windows.Threading;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Models;
using Melvitia.Configuration.ConfigurationGUI.Views;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Turtle.ControlLibrary.EventHandlers;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public abstract class MainViewModel : ViewModelBase, IDisposable
    {
        #region Delegate
        public delegate void FunctionNoParamDelegate();
        public delegate void FunctionWithConfigurationDataDelegate(Melvitia.Configuration.Types.Configuration data);
        #endregion //Delegate

        #region Events
        public event EventHandler ChangeTimeoutEvent;
        public event LogMessageEventHandler LogMessageEvent;
        #endregion //Events

        #region Fields
        /// <summary>
        /// Configuration being edited; the constructor replaces its FuncIsEditMode, and its
        /// TimeOfLastPropertyChanged drives the timeout loop.
        /// </summary>
        Melvitia.Configuration.Types.Configuration data;

        protected ObservableCollection<MenuItemViewModel> menuItems;
        /// <summary>
        /// Private lock object that serializes AddMenuItem and RemoveMenuItem on the top-level menu
        /// collection.
        /// </summary>
        object lockerMenuItems;

        internal RangesModel ranges;

        ConfigrationStateEnum state;

        /// <summary>
        /// Idle limit in whole minutes; as a byte it ranges from 0 to 255, and 0 makes the timeout
        /// fire almost at once.
        /// </summary>
        byte changeTimeout;
        BackgroundWorker changeTimeoutWorker;

        bool isMenuEnabled;
        bool isModalView;
        UserControl modalView;

        public FunctionWithConfigurationDataDelegate ApplyConfigurationChanges;
        public FunctionNoParamDelegate CancelChanges;
        public FunctionNoParamDelegate SaveToFileConfiguration;
        public FunctionNoParamDelegate SendTestEmails;

        /// <summary>
        /// Default consent handler calls the yes branch at once with null, so lockEdit switches to
        /// edit without asking until a view assigns a real dialog.
        /// </summary>
        public DialogYesNoDelegate IsEditModeDelegate = new DialogYesNoDelegate((y, n) => { y(null); });

        #endregion //Fields

        #region Constructors

        public MainViewModel(ConfigurationViewEnum viewState, Melvitia.Configuration.Types.Configuration configurationData, Dispatcher mainDispatcher, byte changeTimeout)
            : base()
        {
            this.ViewState = viewState;
            this.isMenuEnabled = true;
            this.changeTimeout = changeTimeout;
            this.MainDispatcher = mainDispatcher;
            this.data = configurationData;

            this.lockerMenuItems = new object();
            this.menuItems = new ObservableCollection<MenuItemViewModel>();

            // Runs before the mode switch and before any derived constructor body, so an override
            // must not rely on state set in that body.
            this.InitRanges();
            switch (this.ViewState)
            {
                // The view starts locked: edits only go ahead after the consent handler answers
                // yes, and the field is set directly, so no State notification is raised here.
                case ConfigurationViewEnum.lockEdit:
                    {
                        this.state = ConfigrationStateEnum.view;
                        // The configuration calls this before an edit; YesAction lets the edit
                        // proceed and NoAction rejects it.
                        configurationData.FuncIsEditMode = (YesAction, NoAction) =>
                        {
                            if (this.State == ConfigrationStateEnum.view)
                            {
                                this.IsEditModeDelegate((o) =>
                                {

                                    this.State = ConfigrationStateEnum.edit;
                                    YesAction();
                                    // Uses the constructor's changeTimeout captured by the lambda,
                                    // not the current field value, and restarts the idle clock
                                    // from now.
                                    this.InitChangeTimeout(changeTimeout);
                                }, (o) =>
                                {
                                    this.State = ConfigrationStateEnum.view;
                                    NoAction();
                                });

                            }
                            else
                            {
                                // Already in edit mode, so the edit proceeds without asking and
                                // the running timer is left alone.
                                YesAction();
                            }
                        };
                        this.SaveToFileCommand = new RelayCommand((o) => { this.SaveToFileConfiguration(); });
                        this.CancelChangesCommand = new RelayCommand((o) =>
                        {
                            this.CancelChanges();
                            // Dropping back to view means the next edit asks for consent again.
                            this.State = ConfigrationStateEnum.view;
                        });
                        this.ApplyChangesCommand = new RelayCommand((o) => { this.ApplyConfigurationChanges(this.Data); });


                    }; break;
                case ConfigurationViewEnum.freeEdit:
                    {
                        // Set through the property, unlike the other branches, so a State
                        // notification is raised.
                        this.State = ConfigrationStateEnum.edit;

                        configurationData.FuncIsEditMode = (YesAction, NoAction) => { YesAction(); };
                        this.SaveToFileCommand = new RelayCommand((o) => { this.SaveToFileConfiguration(); });
                        this.CancelChangesCommand = new RelayCommand((o) => { this.CancelChanges(); });
                        this.ApplyChangesCommand = new RelayCommand((o) => { this.ApplyConfigurationChanges(this.Data); });
                    }; break;
                // Read-only and unknown modes: the callback runs neither action, so no edit
                // proceeds, and no commands are created, leaving the command properties null.
                case ConfigurationViewEnum.readOnly:
                default:
                    {
                        this.state = ConfigrationStateEnum.view;
                        configurationData.FuncIsEditMode = (YesAction, NoAction) => { };
                    };
                    break;
            }
        }
        #endregion //Constructors  

        #region Command

        public RelayCommand SaveToFileCommand { get; private set; }
        public RelayCommand CancelChangesCommand { get; private set; }
        public RelayCommand ApplyChangesCommand { get; private set; }

        #endregion //Command

        #region Menu Item
        public void AddMenuItem(MenuItemViewModel menuItem)
        {
            lock (this.lockerMenuItems)
            {
                this.menuItems.Add(menuItem);
            }
        }
        public bool RemoveMenuItem(MenuItemViewModel menuItem)
        {
            lock (this.lockerMenuItems)
            {
                return this.menuItems.Remove(menuItem);
            }
        }
        #endregion //Menu Item

        #region Change Timeout
        public void InitChangeTimeout(byte changeTimeout)
        {

            // Resetting the timestamp makes the count start fresh instead of measuring from an
            // older change.
            this.changeTimeout = changeTimeout;
            this.data.TimeOfLastPropertyChanged = DateTime.Now;
            if (this.changeTimeoutWorker != null)
            {
                // The old worker stops within about a second; its completion sees Cancelled and
                // raises no event.
                this.changeTimeoutWorker.CancelAsync();
            }
            // A fresh worker is created because the old one may still be busy after CancelAsync,
            // and a busy BackgroundWorker cannot be started again.
            this.changeTimeoutWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
            this.changeTimeoutWorker.DoWork += new DoWorkEventHandler(changeTimeoutWorker_DoWork);
            this.changeTimeoutWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(changeTimeoutWorker_RunWorkerCompleted);
            this.changeTimeoutWorker.RunWorkerAsync();
        }
        void changeTimeoutWorker_DoWork(object sender, DoWorkEventArgs e)
        {

            BackgroundWorker worker = (BackgroundWorker)sender;
            // The timestamp is re-read on every pass, so a newer value extends the wait; with a
            // limit of 5, a change 3 minutes ago keeps it sleeping, and 5 minutes of quiet ends
            // the loop.
            while ((DateTime.Now - this.Data.TimeOfLastPropertyChanged).TotalMinutes < this.changeTimeout && !worker.CancellationPending)
            {
                Thread.Sleep(1000);

            }
            // Marks the result as cancelled only when the loop ended because of CancelAsync, not
            // because the time ran out.
            e.Cancel = worker.CancellationPending;

        }
        void changeTimeoutWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // BackgroundWorker runs this through the synchronization context captured at start, so
            // it is on the UI thread when started from there; only a genuine timeout raises the
            // event.
            if (!e.Cancelled)
            {
                this.ChangeTimeoutEvent(this, null);
            }

        }
        #endregion //Timeout

        #region Properties

        public ConfigurationViewEnum ViewState { get; protected set; }

        public Dispatcher MainDispatcher { get; protected set; }

        public ObservableCollection<MenuItemViewModel> MenuItems { get { return this.menuItems; } }

        public bool IsMenuEnabled
        {
            get
            {
                return this.isMenuEnabled;
            }
            set
            {
                this.isMenuEnabled = value;
                this.OnPropertyChanged("IsMenuEnabled");
            }
        }

        public bool IsModalView
        {
            get
            {
                return this.isModalView;
            }
            set
            {
                this.isModalView = value;
                this.OnPropertyChanged("IsModalView");
            }
        }
        public UserControl ModalView
        {
            get
            {
                return this.modalView;
            }
            set
            {
                this.modalView = value;
                this.OnPropertyChanged("ModalView");
            }
        }
        public Melvitia.Configuration.Types.Configuration Data
        {
            get { return data; }
            set
            {
                this.data = value;
            }
        }
        public RangesModel Ranges { get { return this.ranges; } }

        public ConfigrationStateEnum State
        {
            get
            {
                return this.state;
            }
            set
            {
                // Notifies only on a real change, so setting the same state twice raises nothing.
                if (this.state != value)
                {
                    this.state = value;
                    this.OnPropertyChanged("State");
                }
            }
        }

        public bool IsEditMode
        {
            get
            {
                // Derived from state on every read; it holds no value of its own.
                return this.state == ConfigrationStateEnum.edit;
            }
        }

        #endregion //Properties

        #region Methods
        internal abstract void InitRanges();

        /// <summary>
        /// Depth-first search over the menu tree; it stops at the first match and reports whether
        /// one was found.
        /// </summary>
        private bool InternalFindAndShowMenuItem(ObservableCollection<MenuItemViewModel> aItems,
            MultiLogger.ConfigPageIDs aID)
        {
            for (int i = 0; i < aItems.Count; i++)
            {
                if (aItems[i].Children.Count != 0)
                {
                    // Descendants are checked before the item itself, so if IDs repeat, a matching
                    // child wins over a matching parent.
                    if (this.InternalFindAndShowMenuItem(aItems[i].Children, aID))
                    {
                        return true;
                    }
                }
                if (aItems[i].ID == aID)
                {
                    // Setting IsSelected also expands the item and, through IsExpanded, every
                    // ancestor, so the chosen page becomes visible.
                    aItems[i].IsExpanded = true;
                    aItems[i].IsSelected = true;
                    return true;
                }
            }
            return false;
        }

        public void FindAndShowMenuItem(MultiLogger.ConfigPageIDs aID)
        {
            // The found flag is discarded; when no item has the ID, nothing changes.
            this.InternalFindAndShowMenuItem(
                this.menuItems, aID);
        }

        internal void RaiseLogMessageEvent(object sender, LogMessageEventArgs e)
        {
            // Raised only when a handler is attached; otherwise the message is dropped.
            if (this.LogMessageEvent != null)
            {
                this.LogMessageEvent(sender, e);
            }
        }

        public virtual void Dispose()
        {
            // A worker exists only after InitChangeTimeout has run; cancelling it first keeps a
            // later completion from raising the timeout event.
            if (changeTimeoutWorker!=null)
            {
                this.changeTimeoutWorker.CancelAsync();
                this.changeTimeoutWorker.Dispose();
            }
        }


        #endregion //Methods
    }
}
