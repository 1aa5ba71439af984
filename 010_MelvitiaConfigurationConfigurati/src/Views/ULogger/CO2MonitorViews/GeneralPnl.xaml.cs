/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.CO2MonitorViews
{
    public partial class GeneralPnl : UserControl
    {
        public GeneralPnl()
        {
            InitializeComponent();
        }
    }
}
