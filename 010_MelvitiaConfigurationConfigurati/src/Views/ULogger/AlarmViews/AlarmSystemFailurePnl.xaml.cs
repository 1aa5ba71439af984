/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmViews
{
    public partial class AlarmSystemFailurePnl : UserControl
    {
        public AlarmSystemFailurePnl()
        {
            InitializeComponent();
        }
    }
}
