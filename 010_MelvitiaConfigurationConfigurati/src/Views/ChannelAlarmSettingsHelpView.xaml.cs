/*
 * Code-behind for a WPF user control; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views
{
    public partial class ChannelAlarmSettingsHelpView : UserControl
    {
        public ChannelAlarmSettingsHelpView()
        {
            InitializeComponent();
        }
    }
}
