/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.RSLogger
{
    public partial class GeneralContentPnl : UserControl
    {
        public GeneralContentPnl()
        {
            InitializeComponent();
        }
    }
}
