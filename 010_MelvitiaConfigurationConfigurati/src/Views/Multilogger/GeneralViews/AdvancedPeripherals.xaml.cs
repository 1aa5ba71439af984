/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.GeneralViews
{
    public partial class AdvancedPeripherals : UserControl
    {
        public AdvancedPeripherals()
        {
            InitializeComponent();
        }
    }
}
