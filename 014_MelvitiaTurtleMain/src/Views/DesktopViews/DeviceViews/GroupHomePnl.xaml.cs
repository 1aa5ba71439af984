/*
 * Backs the group home panel, which shows the bound type, name and added text above the group's
 * child items; it only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GroupHomePnl.xaml
    /// </summary>
    public partial class GroupHomePnl 
        : UserControl
    {
        #region Constructor
        public GroupHomePnl() => this.InitializeComponent();

        #endregion

    }
}
