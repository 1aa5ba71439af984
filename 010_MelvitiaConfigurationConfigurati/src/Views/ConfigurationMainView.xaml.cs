/*
 * Code-behind for a WPF user control; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views
{
    public partial class ConfigurationMainView : UserControl
    {
        public ConfigurationMainView()
        {
            InitializeComponent();
        }
    }
}
