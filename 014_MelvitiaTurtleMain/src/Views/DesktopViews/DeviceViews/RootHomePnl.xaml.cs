/*
 * Backs the root home panel, which shows the bound name, home panels and child items; construction
 * only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RootHomePnl.xaml
    /// </summary>
    public partial class RootHomePnl 
        : UserControl
    {
        #region Constructor
        public RootHomePnl() => this.InitializeComponent();

        #endregion

    }
}
