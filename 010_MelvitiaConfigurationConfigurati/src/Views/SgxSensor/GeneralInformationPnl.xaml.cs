/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.SgxSensor
{
    public partial class GeneralInformationPnl : UserControl
    {
        public GeneralInformationPnl()
        {
            InitializeComponent();
        }
    }
}
