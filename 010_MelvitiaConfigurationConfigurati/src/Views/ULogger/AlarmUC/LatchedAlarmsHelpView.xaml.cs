/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmUC
{
    public partial class LatchedAlarmsHelpView : UserControl
    {
        public LatchedAlarmsHelpView()
        {
            InitializeComponent();
        }
    }
}
