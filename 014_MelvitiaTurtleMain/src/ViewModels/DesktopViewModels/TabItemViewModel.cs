/*
 * Defines the bit-flag kinds of desktop tabs, a helper that combines the configuration and display
 * kinds into one mask, and the abstract base for a tab. A tab holds its kind, the view it shows,
 * its header and selection state, a waiting panel and an overlay dialog, and each setter raises a
 * change notification. Closing is handed to the owning item, and Dispose clears that owner.
 */
using System;
using System.Windows;
using Melvitia.Turtle.Main.ViewModels.DialogViewModels;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>
    /// Each value is a distinct power of two, so kinds can be OR-ed into a mask and tested with a
    /// bitwise AND. A new kind needs the next free power, 1024.
    /// </summary>
    [Flags]
    public enum DesktopItemTypeEnum
    {
        Home = 1,
        Configuration = 2,
        Display = 4,
        DisplaySettings = 8,
        Records = 16,
        AddDevice = 32,
        AddGroup = 64,
        EditDevice = 128,
        MDevice = 256,
        DesktopPage = 512
    }

    public static class GetGroupOfDesktopItemType
    {
        public static DesktopItemTypeEnum ConfigurationAndDisplayTypes()
        {
            // The mask is 2 | 4 | 8 = 14. A tab kind belongs to the group when its value AND 14 is
            // non-zero; for example Records (16) AND 14 is 0, so it does not.
            return DesktopItemTypeEnum.Configuration | DesktopItemTypeEnum.Display | DesktopItemTypeEnum.DisplaySettings;
        }
    }

    /// <summary>
    /// A tab of an item of the trees: its view, header, waiting panel and the dialog shown over it.
    /// </summary>
    public abstract class TabItemViewModel : ViewModelBase, IDisposable
    {
        private bool isSelected;
        /// <summary>
        /// Tabs start visible, while selection, the waiting panel, the dialog and the header start
        /// false or null.
        /// </summary>
        private Visibility visible = Visibility.Visible;
        private bool isWaitingPnl;
        private string waitingPnlText;
        private DialogViewModel dialog;
        private string headerTitle;

        protected TabItemViewModel(DesktopItemTypeEnum desktopType)
        {
            this.DesktopType = desktopType;
        }

        public DesktopItemTypeEnum DesktopType { get; private set; }

        /// <summary>The item whose tab it is</summary>
        public ItemViewModel OwnerItemVM { get; internal set; }

        private object content;
        /// <summary>The view the tab shows</summary>
        public virtual object Content
        {
            get { return this.content; }
            set { this.content = value; this.OnPropertyChanged("Content"); }
        }

        public string HeaderTitle
        {
            get { return this.headerTitle; }
            set { this.headerTitle = value; this.OnPropertyChanged("HeaderTitle"); }
        }

        public bool CanClose { get; set; }

        public virtual bool IsSelected
        {
            get { return this.isSelected; }
            set { this.isSelected = value; this.OnPropertyChanged("IsSelected"); }
        }

        public Visibility Visible
        {
            get { return this.visible; }
            set { this.visible = value; this.OnPropertyChanged("Visible"); }
        }

        public bool IsWaitingPnl
        {
            get { return this.isWaitingPnl; }
            set { this.isWaitingPnl = value; this.OnPropertyChanged("IsWaitingPnl"); }
        }

        public string WaitingPnlText
        {
            get { return this.waitingPnlText; }
            set { this.waitingPnlText = value; this.OnPropertyChanged("WaitingPnlText"); }
        }

        /// <summary>The dialog shown over the tab</summary>
        public DialogViewModel Dialog
        {
            get { return this.dialog; }
            set { this.dialog = value; this.OnPropertyChanged("Dialog"); }
        }

        public RelayCommand CloseCommand
        {
            // Removal is left to the owning item. A tab with no owner, for example after Dispose,
            // does nothing when closed.
            get { return new RelayCommand(o => { if (this.OwnerItemVM != null) this.OwnerItemVM.RemoveTabItem(this); }); }
        }

        public virtual void Dispose()
        {
            this.OwnerItemVM = null;
        }
    }
}
