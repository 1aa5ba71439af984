/*
 * Handles header clicks in the device-selection tree. A single click flips NewDisplay on an
 * IDisplay item. A double-click flips the template's ToggleButton, which is bound to the item's
 * IsExpanded, so the branch folds or unfolds.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.DisplayDetails
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;
    using ViewModels.DesktopViewModels.DisplayViewModels;

    /// <summary>
    /// Interaction logic for SelectDevicesPnl.xaml
    /// </summary>
    public partial class SelectDevicesPnl 
        : UserControl
    {
        #region Constructor
        public SelectDevicesPnl() => this.InitializeComponent();

        #endregion
        #region Private Methods
        /// <summary>
        /// The path from the presenter to its Border, then to the Grid and Children[0], matches the
        /// item template in SelectDevicesPnl.xaml. Example: double-clicking an expanded IDisplay
        /// header first runs the else branch with ClickCount 1, which flips NewDisplay. It then
        /// runs this branch with ClickCount 2, which turns IsChecked from true to false and
        /// collapses the item.
        /// </summary>
        private void CntPres_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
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
            else
            {
                try
                {
                    // A single click leaves headers whose data context is not an IDisplay
                    // untouched.
                    if (((sender as ContentPresenter).DataContext) is IDisplay)
                    {
                        ((sender as ContentPresenter).DataContext as IDisplay).NewDisplay = !((sender as ContentPresenter).DataContext as IDisplay).NewDisplay;
                    }
                }
                catch { }
            }
        }

        #endregion
    }
}
