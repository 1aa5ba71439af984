/*
 * Handles mouse input in the channel-selection tree. A double-click on an item header flips the
 * state of the first toggle in the header's grid. Ticking an item's check box selects the tree
 * item that contains it, which FindAncestor finds by walking up the visual tree.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using ViewModels.DesktopViewModels.DisplayViewModels;

    /// <summary>
    /// Interaction logic for SelectChannelsPnl.xaml
    /// </summary>
    public partial class SelectChannelsPnl 
        : UserControl
    {
        #region Constructor
        public SelectChannelsPnl() => this.InitializeComponent();

        #endregion
        #region Private Methods
        /// <summary>
        /// The path goes from the header presenter to its Border parent, then to that Border's Grid
        /// parent, then to Children[0] read as a ToggleButton. True becomes false and false becomes
        /// true, while a null state stays null. If the template does not have that shape, a cast
        /// gives null, the access throws, and the catch leaves everything unchanged.
        /// </summary>
        private void CntPres_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WPF raises this event with ClickCount 1 on the first click and 2 on the second. Only
            // the second click of a double-click toggles, and a quick third click, with ClickCount
            // 3, toggles again.
            if (e.ClickCount > 1)
            {
                try
                {
                    (((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton)).IsChecked =
                        ((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton).IsChecked is null
                            ? (bool?)null
                            : !((((sender as ContentPresenter).Parent as Border).Parent as Grid).Children[0] as ToggleButton).IsChecked.Value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Ticking a box selects its row, while unticking leaves the current selection as it is. A
        /// null IsChecked makes Value throw, and the catch absorbs that.
        /// </summary>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var treeViewItem = this.FindAncestor((DependencyObject)sender);
                if (treeViewItem != null)
                {
                    if ((sender as CheckBox).IsChecked.Value)
                    {
                        treeViewItem.IsSelected = (sender as CheckBox).IsChecked.Value;
                    }
                }
            }
            catch { }
        }

        #endregion

        #region UI Methods
        /// <summary>
        /// Starts at the parent of the given object and climbs the visual tree, returning the first
        /// TreeViewItem it meets, or null at the root. It never returns the start object itself,
        /// and the recursion depth equals the number of levels climbed.
        /// </summary>
        public TreeViewItem FindAncestor(DependencyObject dependencyObject)
        {
            var dependencyObjectParent = VisualTreeHelper.GetParent(dependencyObject);
            if (dependencyObjectParent is null)
            {
                return null;
            }

            return dependencyObjectParent is TreeViewItem t ? t : this.FindAncestor(dependencyObjectParent);
        }
        #endregion
    }
}
