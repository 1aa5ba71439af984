/*
 * Backs a display home panel that shows the bound display type, name and added text with its child
 * items; it only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DisplayViews.MultiLoggers
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for HomePnl.xaml
    /// </summary>
    public partial class HomePnl 
        : UserControl
    {
        #region Constructor
        public HomePnl() => this.InitializeComponent();
        #endregion

    }
}
