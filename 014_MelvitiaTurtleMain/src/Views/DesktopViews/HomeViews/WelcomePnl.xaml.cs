/*
 * Backs the welcome panel, which hosts the bound log and configuration download bars; construction
 * only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.HomeViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WelcomePnl.xaml
    /// </summary>
    public partial class WelcomePnl 
        : UserControl
    {
        #region Constructor
        public WelcomePnl() => this.InitializeComponent();

        #endregion

    }
}
