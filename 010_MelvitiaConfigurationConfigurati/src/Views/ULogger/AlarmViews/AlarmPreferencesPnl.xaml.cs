/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmViews
{
    public partial class AlarmPreferencesPnl : UserControl
    {
        public AlarmPreferencesPnl()
        {
            InitializeComponent();
        }
    }
}
