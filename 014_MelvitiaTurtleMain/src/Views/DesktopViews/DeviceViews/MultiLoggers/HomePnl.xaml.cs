/*
 * Backs a logger home panel that holds a single ToggleButton named alarmsPack; the constructor
 * only builds that tree and wires no events in code.
 */
namespace Melvitia.Turtle.Main.Views.DesktopViews.DeviceViews.MultiLoggers
{
    using System.Windows;
    using System.Windows.Controls;
    using Main.ViewModels.DesktopViewModels.DeviceViewModels.Common;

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
