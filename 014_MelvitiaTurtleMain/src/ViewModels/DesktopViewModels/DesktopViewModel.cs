/*
 * Backs the desktop screen. It passes through the shared device roots and the shortcut notify
 * centre from their containers, and holds the selected item and whether the notify centre is
 * visible. Both of those raise change notifications so bound views refresh.
 */
using System.Collections.ObjectModel;
using Melvitia.Turtle.Main.Containers;
using Melvitia.Turtle.Main.ViewModels.ManageDevices;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels
{
    /// <summary>
    /// The desktop: the three trees, the selected item with its tabs, the notify centre and the licence.
    /// </summary>
    internal class DesktopViewModel : ViewModelBase
    {
        private ItemViewModel selectedItemViewModel;
        private bool isNotifyCentrumVisible;
        private LicenceViewModel licence;

        public ObservableCollection<RootViewModel> Roots
        {
            get { return ManageDeviceViewModelContainer.Instance.Roots; }
        }

        /// <summary>The item whose tabs the desktop shows</summary>
        public ItemViewModel SelectedItemViewModel
        {
            get { return this.selectedItemViewModel; }
            set { this.selectedItemViewModel = value; this.OnPropertyChanged("SelectedItemViewModel"); }
        }

        public bool IsNotifyCentrumVisible
        {
            get { return this.isNotifyCentrumVisible; }
            set { this.isNotifyCentrumVisible = value; this.OnPropertyChanged("IsNotifyCentrumVisible"); }
        }

        public NotifyCentrumViewModel NotifyCentrum
        {
            // A new NotifyCentrumViewModel is built on every read, so each binding gets its own
            // instance; unlike Licence, nothing is cached here.
            get { return new NotifyCentrumViewModel(); }
        }

        public ShortcutNotifyCentrumViewModel ShortcutNotifyCentrum
        {
            get { return ShortcutNotifyCentrumContainer.ShortcutNotifyCentrum; }
        }

        public LicenceViewModel Licence
        {
            // Created on the first read and reused after that.
            get { return this.licence ?? (this.licence = new LicenceViewModel()); }
        }

        public RelayCommand HideNotifyCentrumCommand
        {
            // Each read returns a new command. Running it only sets IsNotifyCentrumVisible to
            // false, which raises the change notification.
            get { return new RelayCommand(o => this.IsNotifyCentrumVisible = false); }
        }
    }
}
