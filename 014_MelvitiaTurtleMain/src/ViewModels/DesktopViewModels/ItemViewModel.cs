/*
 * Base view model for an item in the desktop tree that owns a list of tab view models and may link
 * to a parent item. Expanding an item expands each of its ancestors in turn, and selecting an item
 * records it as DesktopViewModelContainer's selected item and expands its parent. Tabs are added
 * and removed on the WPF application dispatcher. All access to the tab list takes lockerTabs,
 * including lookups, show and hide, the waiting-panel methods and Dispose. Dispose disposes and
 * clears every tab and detaches the parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using System.Windows;
using Melvitia.Turtle.Main.Containers;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    public abstract class ItemViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Shared tab list; the BindTabs setter can swap in a whole new collection, so code should
        /// go through this field under lockerTabs rather than keep its own reference.
        /// </summary>
        protected ObservableCollection<TabItemViewModel> tabs = new ObservableCollection<TabItemViewModel>();
        protected Object lockerTabs = new Object();

        // Fields
        private Visibility visible = Visibility.Visible;
        private bool isExpanded = false;
        private bool isSelected = false;
        protected TabItemViewModel selectedTab;


        //public property
        public bool IsDisposing { get; protected set; }
        public ItemViewModel Parent { get; internal set; }
        /// <summary>
        /// Depth in the tree, found by walking up Parent recursively: a root gives 0, its child 1,
        /// a grandchild 2.
        /// </summary>
        public byte NumberOfParent { get { return (Parent == null) ? (byte)0 : (byte)((Parent.NumberOfParent) + 1); } }
        public bool IsExpanded 
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                // Setting true calls the parent's setter, which does the same, so the whole
                // ancestor chain expands; setting false collapses only this item.
                if (value && Parent!=null)
                    Parent.IsExpanded = true;

                OnPropertyChanged("IsExpanded");
            }
        }
        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The manager is told before isSelected changes, and only on a false-to-true
                // change, so re-selecting an already selected item sends no second notification.
                if (isSelected == false && value == true)
                    ManageDeviceViewModelContainer.Instance.SelectionChangeItemViewModel(this);

                isSelected = value;
                OnPropertyChanged("IsSelected");

                if (value == true)
                {
                    // Unlike the notification above, this runs on every assignment of true, even
                    // when the item was already selected.
                    DesktopViewModelContainer.Instance.SelectedItemViewModel = this;
                    if (Parent != null)
                        Parent.IsExpanded = true;
                }
                    
            }
        }

        public ItemViewModel()
        {
            IsDisposing = false;
            visible = Visibility.Visible;
            isExpanded = false;
            isSelected = false;
            Parent = null;
        }

        public Visibility Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                OnPropertyChanged("Visible");
            }
        }
        public ObservableCollection<TabItemViewModel> BindTabs
        {
            get { return tabs; }
            set
            {
                lock (lockerTabs)
                {
                    tabs = value;
                    OnPropertyChanged("BindTabs");
                }
            }
        }        
        public virtual TabItemViewModel SelectedTab
        {
            get { return selectedTab; }
            set
            {
                // Clearing the old tab's flag before flagging the new one leaves at most one tab
                // marked selected through this setter; assigning null just deselects the current
                // tab.
                if (selectedTab != value)
                {
                    if (selectedTab != null)
                        selectedTab.IsSelected = false;

                    selectedTab = value;

                    if (selectedTab != null)
                        selectedTab.IsSelected = true;

                    OnPropertyChanged("SelectedTab");
                }
            }
        }
        
        /// <summary>
        /// Indents the item 8 units per level, e.g. depth 2 gives a left margin of 16.
        /// </summary>
        public System.Windows.Thickness ItemMargin { get { return new System.Windows.Thickness(NumberOfParent * 8, 0, 0, 0); } }

        internal void AddTabItem(TabItemViewModel tab)
        {
            // Invoke is synchronous, so the caller waits until the tab has been added on the UI
            // thread; a tab that arrives already flagged selected becomes SelectedTab.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                lock (lockerTabs)
                {
                    tabs.Add(tab);

                    if (tab.IsSelected)
                        SelectedTab = tab;

                    tab.OwnerItemVM = this;
                }
            }));
            
        }
        internal virtual bool RemoveTabItem(TabItemViewModel tab)
        {
            bool retVal = false;

            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                lock (lockerTabs)
                {                    
                    // The tab is disposed only if it was actually in the list. If any tabs remain,
                    // the first one becomes selected whichever tab was removed; if none remain,
                    // SelectedTab is left unchanged.
                    retVal = tabs.Remove(tab);
                    if (retVal)
                    {
                        tab.Dispose();
                    }                        
                        
                    if (tabs.Count > 0)
                    {                      
                        SelectedTab = tabs.FirstOrDefault();
                    }
                }
            }));
            // Safe to read here because the synchronous Invoke has already run the delegate that
            // set it.
            return retVal;
        }
        internal TabItemViewModel GetDesktopByType(DesktopItemTypeEnum desktopItemTypeEnum)
        {
            TabItemViewModel tab;
            lock (lockerTabs)
            {                
                // Returns the first tab of that type, or null when there is none.
                tab = tabs.FirstOrDefault(w => w.DesktopType == desktopItemTypeEnum);
            }
            return tab;
        }
        internal void ShowTab(DesktopItemTypeEnum type)
        {
            TabItemViewModel TabItemViewModel;
            lock (lockerTabs)
            {               
                TabItemViewModel = tabs.FirstOrDefault(w => w.DesktopType == type);                
            }
            // If no tab of the type exists, visibility and selection stay as they were.
            if (TabItemViewModel != null)
            {
                TabItemViewModel.Visible = Visibility.Visible;
                SelectedTab = TabItemViewModel; 
            }                
        }         
        internal void HideTab(DesktopItemTypeEnum hideTabType, DesktopItemTypeEnum ShowTabType)
        {   
            TabItemViewModel hideTab, showTab;
            lock (lockerTabs)
            {       
                hideTab = tabs.FirstOrDefault(w => w.DesktopType == hideTabType);
                showTab = tabs.FirstOrDefault(w => w.DesktopType == ShowTabType);
                // Falls back to the first tab so something stays selected; with an empty list both
                // are null and nothing changes. If both types are equal, the tab is collapsed and
                // then shown again.
                if (showTab == null)
                    showTab = tabs.FirstOrDefault();
            }
            if (hideTab != null)
            {
                hideTab.Visible = Visibility.Collapsed;                
            }
            if (showTab != null)
            {
                showTab.Visible = Visibility.Visible;
                SelectedTab = showTab;
            }                
        }

        public virtual void SetWaitingPnl(DesktopItemTypeEnum types, string text)
        {
            lock (lockerTabs)
            {                
                foreach (TabItemViewModel VM in tabs)
                {
                    // HasFlag is true when every bit of the tab's type is set in types, so a
                    // combined value covers tabs of several types at once.
                    if (types.HasFlag(VM.DesktopType))
                    {
                        VM.IsWaitingPnl = true;
                        VM.WaitingPnlText = text;
                    }
                        
                }
            }
        }
        public virtual void RemoveWaitingPnl()
        {
            lock (lockerTabs)
            {                
                // Only the flag is cleared; WaitingPnlText keeps its last value.
                foreach (TabItemViewModel VM in tabs)                
                    VM.IsWaitingPnl = false;                
            }
        }

        public bool HasSelectedForeignTab(ItemViewModel itemViewModel)
        {
            bool retVal = false;
            lock (lockerTabs)
            {
                // The loop stops at the first tab that is a ForeignTabItemViewModel based on the
                // given item and currently selected.
                for (int i = 0; (i < tabs.Count) && (!retVal); i++)
                    retVal = ((tabs[i] is ViewModels.DesktopViewModels.TabItemViewModels.ForeignTabItemViewModel) && (((tabs[i] as ViewModels.DesktopViewModels.TabItemViewModels.ForeignTabItemViewModel).BaseOnDeviceViewModel.Equals(itemViewModel)) && ((tabs[i] as ViewModels.DesktopViewModels.TabItemViewModels.ForeignTabItemViewModel).IsSelected)));
                
            }
            return retVal;
        }

        public virtual void Dispose()
        {
            // The flag and the parent link are set before the tabs are torn down; selectedTab
            // itself is not reset.
            IsDisposing = true;
            Parent = null;
            lock (lockerTabs)
            {
                foreach (TabItemViewModel tab in tabs)
                    tab.Dispose();

                tabs.Clear();
            }            
                     
        }
        
    }
}
