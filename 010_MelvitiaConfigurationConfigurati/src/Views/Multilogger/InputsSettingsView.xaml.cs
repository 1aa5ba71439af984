/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger
{
    public partial class InputsSettingsView : UserControl
    {
        public InputsSettingsView()
        {
            InitializeComponent();
        }
    }
}
