/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.SecurityViews
{
    public partial class SecurityGeneral : UserControl
    {
        public SecurityGeneral()
        {
            InitializeComponent();
        }
    }
}
