/*
 * Shows the TCP/IP scan results and handles a double-click on a result row by calling Finish on
 * the view model taken from the sender's data context. The IP check box and the check button work
 * only through bindings.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails.Connections
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using ViewModels.DesktopViewModels.DeviceViewModels;

    /// <summary>
    /// Interaction logic for TcpIpPnl.xaml
    /// </summary>
    public partial class TcpIpPnl 
        : UserControl
    {
        #region Constructor
        public TcpIpPnl() => this.InitializeComponent();

        #endregion
        #region GUI Methods
        /// <summary>
        /// The XAML attaches this handler to every result row. Disabled rows take no mouse input,
        /// so only rows enabled by their AvailabilityText binding reach it. When either cast yields
        /// null, the call throws and the catch ends the handler quietly.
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
