/*
 * Backs the groups panel, which presents the bound GroupsTree under a separator line; construction
 * only loads the XAML.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.DeviceDetails
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GroupsPnl.xaml
    /// </summary>
    public partial class GroupsPnl 
        : UserControl
    {
        #region Constructor
        public GroupsPnl() => this.InitializeComponent();

        #endregion

    }
}
