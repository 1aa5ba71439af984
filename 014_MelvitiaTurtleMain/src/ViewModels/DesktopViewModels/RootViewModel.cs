/*
 * Serves as the base for tree roots that hold child item view models in a UI-bound collection and
 * offer group commands. Additions and removals run through the application dispatcher under a
 * lock. Removal searches nested groups recursively and disposes the item it removes. Derived roots
 * supply ConfirmAddGroup, and Dispose tears down all children.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.GroupViewModels;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.DisplayViewModels;
using Melvitia.Turtle.Main.Views.DesktopViews;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>
    /// Root of tree structure, contain another groups and devices
    /// </summary>
    public abstract class RootViewModel : ItemViewModel
    {
        /// <summary>
        /// Returns the live collection; after Dispose it returns null.
        /// </summary>
        public ObservableCollection<ItemViewModel> BindItemsVM
        {
            get { return itemsVM; }
        }

        /// <summary>
        /// Changed only on the UI thread through the dispatcher, and guarded by lockerItemViewModel
        /// in add, remove and dispose.
        /// </summary>
        protected ObservableCollection<ItemViewModel> itemsVM = new ObservableCollection<ItemViewModel>();

        protected Object lockerItemViewModel = new Object();

        protected String nameOfNewGroup = "new group";

        public String NameOfNewGroup
        {
            get { return nameOfNewGroup; }
            set
            {
                if (nameOfNewGroup != value)
                {
                    nameOfNewGroup = value;
                    this.OnPropertyChanged("NameOfNewGroup");
                }
            }
        }

        public RootViewModel()
        {
            InitCommand();
        }

        string title;

        /// <summary>
        /// Its title
        /// </summary>
        public String Title
        {
            get { return title; }
            set
            {
                if (title != value)
                {
                    title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        #region Commands
        public ICommand CancelAddGroupCommand { get; private set; }

        public ICommand ConfirmAddGroupCommand { get; private set; }

        public ICommand AddGroupCommand { get; private set; }

        public ICommand EditGroupCommand { get; private set; }

        /// <summary>
        /// Inicialization commands
        /// </summary>
        private void InitCommand()
        {
            this.CancelAddGroupCommand = new RelayCommand(this.CancelAddGroup);
            this.ConfirmAddGroupCommand = new RelayCommand(this.ConfirmAddGroup);
            this.AddGroupCommand = new RelayCommand(this.AddGroup);
            this.EditGroupCommand = new RelayCommand((o) => { BlockingDialogViewModelContainer.Instance.Show(ViewModels.DialogViewModels.DialogModeEnum.Ok, "Neni implementovano", "Tato funkce neni zatim naprogramovana."); });
        }
        #endregion Commands

        /// <summary>
        /// Add ItemViewModel to collection
        /// </summary>
        /// <param name="itemVM">item view model</param>
        public virtual void AddItemVM(ItemViewModel itemVM)
        {
            // Parent is set before the dispatcher check, so with no running Application the item
            // gets this parent but is not added.
            itemVM.Parent = this;
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        lock (lockerItemViewModel)
                        {
                            itemsVM.Add(itemVM);
                        }
                    }));
        }


        /// <summary>
        /// Remove ItemViewModel from collection
        /// </summary>
        /// <param name="itemViewModel">item view model</param>
        /// <returns>True if it removed from his collection, false if not</returns>
        internal bool RemoveViewModel(ItemViewModel itemViewModel)
        {
            bool isRemove = false;
            RootViewModel[] groupsVM = null;

            // Invoke blocks until the UI thread runs the body, so isRemove and groupsVM are set
            // when they are read below.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                lock (lockerItemViewModel)
                {
                    isRemove = itemsVM.Remove(itemViewModel);

                    // Disposes only an item found directly in this collection; an item inside a
                    // group is disposed by that group's own call.
                    if (isRemove)
                        itemViewModel.Dispose();
                    else
                        groupsVM = itemsVM.Where(groupVM => groupVM is IGroupViewModel)
                                                                            .Select(groupVM => groupVM as RootViewModel).ToArray();
                }
            }));

            if (!isRemove)// not  remove =>  recursive in the group
            {
                // Searches depth-first and stops at the first group that removes the item. For
                // example, with groups A and B, if A holds the item, B is never searched.
                for (int i = 0; !isRemove && i < groupsVM.Count(); i++)
                    isRemove = groupsVM[i].RemoveViewModel(itemViewModel);
            }

            return isRemove;
        }


        #region Button commands
        /// <summary>
        /// Cancel add group in tab item
        /// </summary>
        /// <param name="o"></param>
        private void CancelAddGroup(object o)
        {
            // Asks the device container to remove this root's selected tab.
            ManageDeviceViewModelContainer.Instance.RemoveTabItem(SelectedTab);
        }
        protected abstract void ConfirmAddGroup(object o);

        /// <summary>
        /// Willl add group
        /// </summary>
        /// <param name="o"></param>
        private void AddGroup(object o)
        {
            // Opens a closable Add Group tab and selects this root so the tab becomes visible.
            this.AddTabItem(new SimpleTabItemViewModel(DesktopItemTypeEnum.AddGroup, 
                                                                                    new Views.DesktopViews.GroupDetailPnl())
            { HeaderTitle = "Add Group", 
              IsSelected = true,
              CanClose = true ,
              });

            IsSelected = true;
        }

        #endregion Button commands

        /// <summary>
        /// Call dispose source objects
        /// </summary>
        public override void Dispose()
        {
            // Disposes every child under the lock, then drops the collection, after which
            // BindItemsVM returns null.
            lock (lockerItemViewModel)
            {
                foreach (ItemViewModel itemViewModel in itemsVM)
                    itemViewModel.Dispose();

                this.itemsVM = null;
            }

            base.Dispose();
        }
    }
}
