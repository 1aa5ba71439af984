/*
 * Shows the USB scan results and handles a double-click on a row by calling Finish on the view
 * model taken from the sender's data context. The list contents come entirely from bindings.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using ViewModels.DesktopViewModels.DeviceViewModels;

    /// <summary>
    /// Interaction logic for USBPnl.xaml
    /// </summary>
    public partial class USBPnl 
        : UserControl
    {
        #region Constructor
        public USBPnl() => this.InitializeComponent();

        #endregion
        #region GUI Methods
        /// <summary>
        /// Every row gets this handler through an EventSetter. Rows whose AvailableBoolean binding
        /// disables them take no mouse input, and a null from either cast throws into the catch, so
        /// nothing happens.
        /// </summary>
        protected void HandleDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var deviceDetailViewModel = ItemsControl.ItemsControlFromItemContainer(sender as ListViewItem).DataContext as DeviceDetailViewModel;
                deviceDetailViewModel.Finish();
            }
            catch { }
        }

        #endregion

    }
}
