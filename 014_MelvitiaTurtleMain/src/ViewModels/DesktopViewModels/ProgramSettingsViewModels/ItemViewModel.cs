/*
 * Models one node of the program settings tree. Each node holds its parent link, a lock-guarded
 * child collection, display state such as visibility, selection and expansion, the view it shows,
 * and a reference to the ProgramSettingsModel. Children are attached through AddChildItem, which
 * also sets their Parent, and expanding a node expands every ancestor up to the root.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.Models;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.ProgramSettingsViewModels
{
    /// <summary>
    /// Represents a item in tree in program settings windows.
    /// </summary>
    public class ItemViewModel : ViewModelBase
    {
        public System.Windows.Visibility Visible
        {
            get { return this.visible; }
            set
            {
                if (this.visible != value)
                {
                    this.visible = value;
                    OnPropertyChanged("Visible");
                }
            }
        }
        private System.Windows.Visibility visible;

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        private bool isSelected;

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            // Only true propagates upward. Example: setting a grandchild to expanded sets its
            // parent and then the grandparent, while collapsing affects this node alone. Unlike
            // the other setters, this one raises the change notification even when the value is
            // unchanged.
            set
            {
                if (value && this.parent != null)
                    this.parent.IsExpanded = value;
                this.isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }
        private bool isExpanded;
        public ItemViewModel Parent
        {
            get { return this.parent; }
            set
            {
                if (this.parent != value)
                {
                    this.parent = value;
                    OnPropertyChanged("Parent");
                }
            }
        }
        private ItemViewModel parent;
        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    OnPropertyChanged("Title");
                }
            }
        }
        private string title;

        public string Desc
        {
            get { return this.desc; }
            set
            {
                if (this.desc != value)
                {
                    this.desc = value;
                    OnPropertyChanged("Desc");
                }
            }
        }
        private string desc;

        /// <summary>
        /// Base data of application. This data is public and can be read by other modules.
        /// </summary>
        public Melvitia.Turtle.Main.Models.ProgramSettingsModel Data
        {
            get { return this.data; }
            set
            {
                this.data = value;
                OnPropertyChanged("Data");
            }
        }
        private Melvitia.Turtle.Main.Models.ProgramSettingsModel data;

        public ObservableCollection<ItemViewModel> Children
        {
            get { return children; }
        }
        /// <summary>
        /// The collection is exposed directly through Children. Adding through it bypasses the lock
        /// and leaves the child's Parent unset.
        /// </summary>
        protected ObservableCollection<ItemViewModel> children;
        private object lockerChildren;
        public System.Windows.Controls.UserControl View
        {
            get { return this.view; }
            set
            {
                if (this.view != value)
                {
                    this.view = value;
                    OnPropertyChanged("View");
                }
            }
        }

        private UserControl view;
        public ItemViewModel(UserControl view, Melvitia.Turtle.Main.Models.ProgramSettingsModel data)
        {
            // A null model is rejected with ArgumentException, so Data is non-null right after
            // construction.
            if (data == null)
                throw new System.ArgumentException("Data (ProgramSettingsModel) must be initialize.");
            this.data = data;
            this.Visible = System.Windows.Visibility.Visible;
            this.IsSelected = false;
            this.IsExpanded = false;
            // The field is assigned directly, bypassing the Parent setter and its notification.
            this.parent = null;
            this.lockerChildren = new object();
            this.children = new ObservableCollection<ItemViewModel>();
            this.View = view;
        }
        /// <summary>
        /// Sets the child's Parent inside the same lock as the insert, so IsExpanded propagation
        /// can reach this node from the child.
        /// </summary>
        public void AddChildItem(ItemViewModel childItem)
        {
            lock (this.lockerChildren)
            {
                this.children.Add(childItem);
                childItem.Parent = this;
            }
        }

        /// <summary>
        /// Returns false when the item is not a child. The removed child keeps its Parent
        /// reference.
        /// </summary>
        public bool RemoveChildItem(ItemViewModel childItem)
        {
            lock (this.lockerChildren)
            {
                return this.children.Remove(childItem);
            }
        }
    }
}
