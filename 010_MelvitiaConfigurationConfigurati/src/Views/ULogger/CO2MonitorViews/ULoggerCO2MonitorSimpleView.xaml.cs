/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.CO2MonitorViews
{
    public partial class ULoggerCO2MonitorSimpleView : UserControl
    {
        public ULoggerCO2MonitorSimpleView()
        {
            InitializeComponent();
        }
    }
}
