/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor.ChannelViews
{
    public partial class SumBinarPnl : UserControl
    {
        public SumBinarPnl()
        {
            InitializeComponent();
        }
    }
}
