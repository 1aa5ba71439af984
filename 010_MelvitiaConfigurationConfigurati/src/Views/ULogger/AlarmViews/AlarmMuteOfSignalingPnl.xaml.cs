/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.AlarmViews
{
    public partial class AlarmMuteOfSignalingPnl : UserControl
    {
        public AlarmMuteOfSignalingPnl()
        {
            InitializeComponent();
        }
    }
}
