/*
 * Builds the model behind the graph settings view. The constructor creates the view and makes
 * itself the view's data context, so the view's tree shows MenuItems. It then adds three pages:
 * general, main Y axis and secondary Y axis. Each page gets the same chart model. Changes to the
 * menu go through AddMenuItem and RemoveMenuItem, which take a private lock around the collection.
 */
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs;
using Melvitia.Record.RecordGUI.RecordDataGraph.Views.Settings;
using System.Collections.ObjectModel;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Settings
{
    public class AllInOneGraphSettingsViewModel : ViewModelBase
    {
        #region Fields and Properities

        private AllInOneGraphSettings view;
        /// <summary>
        /// Both setters skip the change notice when the same reference is assigned again.
        /// </summary>
        public AllInOneGraphSettings View { get { return view; } set { if (view == value) return; view = value; OnPropertyChanged("View"); } }

        private ObservableCollection<ItemViewModel> menuItems;
        public ObservableCollection<ItemViewModel> MenuItems { get { return menuItems; } set { if (menuItems == value) return; menuItems = value; OnPropertyChanged("MenuItems"); } }
        /// <summary>
        /// Guards additions to and removals from menuItems.
        /// </summary>
        private object lockerMenuItems;

        #endregion

        #region Constructors and Utilities

        public AllInOneGraphSettingsViewModel(AllInOneViewModel aGraphVM)
        {
            // The lock object must exist before the AddMenuItem calls below, because lock on a
            // null reference throws ArgumentNullException.
            lockerMenuItems = new object();
            menuItems = new ObservableCollection<ItemViewModel>();

            view = new AllInOneGraphSettings();
            view.DataContext = this;

            // Add sub pages.
            ItemViewModel generalSetting = new GeneralViewModel(new GeneralView(), aGraphVM) { Title = "General", Desc = "Chart title, legend settings.", IsSelected = true };
            // The general page is the only one created with IsSelected set to true.
            AddMenuItem(generalSetting);

            ItemViewModel yAxisSetting = new YAxisViewModel(new YAxisView(), aGraphVM, AxisEnum.main) { Title = "Y axis", Desc = "Chart's main Y axis settings", IsSelected = false };
            AddMenuItem(yAxisSetting);

            // The secondary page gets its own YAxisView instance but is driven by Y2AxisViewModel
            // with AxisEnum.second.
            ItemViewModel y2AxisSetting = new Y2AxisViewModel(new YAxisView(), aGraphVM, AxisEnum.second) { Title = "Secondary Y axis", Desc = "Chart's secondary Y axis settings", IsSelected = false };
            AddMenuItem(y2AxisSetting);
        }

        public void AddMenuItem(ItemViewModel menuItem)
        {
            lock (lockerMenuItems)
            { menuItems.Add(menuItem); }
        }

        public bool RemoveMenuItem(ItemViewModel menuItem)
        {
            lock (lockerMenuItems)
            {
                // Returns false when the item is not in the menu.
                return menuItems.Remove(menuItem);
            }
        }

        #endregion
    }
}
