/*
 * Backs a Multilogger's home panel: its description, connection and serial number, a ToggleButton
 * named alarmsPack and its command buttons (records, configuration, display, alarms, erase, counter,
 * min/max, edit, remove; mute, alarm memory and counter shown as the device has them); the
 * constructor only builds that tree and wires no events in code.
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
