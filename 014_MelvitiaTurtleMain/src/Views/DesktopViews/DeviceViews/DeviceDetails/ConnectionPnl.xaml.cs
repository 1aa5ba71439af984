/*
 * Backs the connection panel, where UseExisting switches between the existing-connection and
 * new-connection panels; construction only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ConnectionPnl.xaml
    /// </summary>
    public partial class ConnectionPnl 
        : UserControl
    {
        #region Constructor
        public ConnectionPnl() => this.InitializeComponent();

        #endregion

    }
}
