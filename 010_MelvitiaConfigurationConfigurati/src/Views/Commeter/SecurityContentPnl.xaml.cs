/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Commeter
{
    public partial class SecurityContentPnl : UserControl
    {
        public SecurityContentPnl()
        {
            InitializeComponent();
        }
    }
}
