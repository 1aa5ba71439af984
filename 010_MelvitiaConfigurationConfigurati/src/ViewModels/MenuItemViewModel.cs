/*
 * Defines one node of the configuration menu tree, holding its title, description, page ID and the
 * view to show, plus child items whose Parent points back to it. Selecting an item expands it, and
 * expanding walks up the Parent chain so every ancestor opens too. On selection, the item then
 * calls the OnSelectMenuItem hook for subclasses. Data and Ranges are read through the root main
 * view model, so all items share one configuration.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Melvitia.Configuration.Types;
using Melvitia.Configuration.ConfigurationGUI.ViewModels;
using Melvitia.Configuration.ConfigurationGUI.Models;
using Melvitia.GUICompoment.MVVMCommon;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels
{
    public abstract class MenuItemViewModel : BasedOnMainViewModel
    {

        #region Fields
        Visibility visible;
        bool isExpanded;
        bool isSelected;
        MenuItemViewModel parent;
        string title;
        string desc;
        protected ObservableCollection<MenuItemViewModel> children;
        object lockerChildren;
        UserControl view;

        /// <summary>
        /// Holds the enum's default value until a subclass or caller sets ID.
        /// </summary>
        MultiLogger.ConfigPageIDs id;
        #endregion //Fields

        #region Constructors
        public MenuItemViewModel(MainViewModel rootMainViewModel, UserControl view)
            : base(rootMainViewModel)
        {
            this.Visible = Visibility.Visible;
            // False matches the field default, so this raises no notification and does not call
            // the hook; the IsExpanded line after it does notify.
            this.IsSelected = false;
            this.IsExpanded = false;
            this.parent = null;
            this.lockerChildren = new object();
            this.children = new ObservableCollection<MenuItemViewModel>();
            this.View = view;
        }
        #endregion //Constructors

        #region Properties
        public Visibility Visible
        {
            get { return this.visible; }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    this.OnPropertyChanged("Visible");
                }
            }
        }
        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    // Selection and expansion move together: selecting expands the item and its
                    // ancestors, while deselecting collapses only this item.
                    this.IsExpanded = value;
                    if (isSelected)
                    {
                        // The hook runs on each change to selected, after expansion but before the
                        // IsSelected notification.
                        this.OnSelectMenuItem();
                    }
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                // Only expansion propagates upward; expanding a grandchild opens its parent and
                // then the root, while collapsing leaves ancestors open.
                if (value && this.parent != null)
                {
                    this.parent.IsExpanded = value;
                }
                this.isExpanded = value;
                // Notifies on every set, even when the value is unchanged, unlike the other
                // setters here.
                this.OnPropertyChanged("IsExpanded");
            }
        }
        public MenuItemViewModel Parent
        {
            get { return this.parent; }
            set
            {
                if (this.parent != value)
                {
                    this.parent = value;
                    this.OnPropertyChanged("Parent");
                }
            }
        }
        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }
        public string Desc
        {
            get { return this.desc; }
            set
            {
                if (this.desc != value)
                {
                    this.desc = value;
                    this.OnPropertyChanged("Desc");
                }
            }
        }
        public ObservableCollection<MenuItemViewModel> Children { get { return this.children; } }

        public UserControl View
        {
            get
            {
                return this.view;
            }
            set
            {
                if (this.view != value)
                {
                    this.view = value;
                    this.OnPropertyChanged("View");
                }
            }
        }
        /// <summary>
        /// Always forwarded to the root, so every item sees the configuration currently held by
        /// MainViewModel.
        /// </summary>
        public Melvitia.Configuration.Types.Configuration Data { get { return this.RootMainViewModel.Data; } }
        public RangesModel Ranges { get { return this.RootMainViewModel.Ranges; } }

        public MultiLogger.ConfigPageIDs ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        #endregion //Properties

        #region Methods
        public void AddChildItem(MenuItemViewModel childItem)
        {
            lock (this.lockerChildren)
            {
                this.children.Add(childItem);
                // Linking Parent inside the same lock is what lets IsExpanded on the child reach
                // this item.
                childItem.Parent = this;
            }
        }
        public bool RemoveChildItem(MenuItemViewModel childItem)
        {
            lock (this.lockerChildren)
            {
                return this.children.Remove(childItem);
            }
        }

        /// <summary>
        /// Empty by default; subclasses override it to react when the item becomes selected.
        /// </summary>
        public virtual void OnSelectMenuItem()
        {
        }
        #endregion //Methods
    }
}
