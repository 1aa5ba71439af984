/*
 * WPF user control code-behind whose layout and content come entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.ChannelViews.ChannelViewParts
{
    /// <summary>
    /// Interaction logic for ChannelAlarm2Pnl.xaml
    /// </summary>
    public partial class ChannelAlarm2Pnl : UserControl
    {
        public ChannelAlarm2Pnl()
        {
            // Builds the XAML-defined elements, so named elements stay null until this call.
            InitializeComponent();
        }
    }
}
