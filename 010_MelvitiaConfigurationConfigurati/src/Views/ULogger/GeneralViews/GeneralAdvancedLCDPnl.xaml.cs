/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.GeneralViews
{
    public partial class GeneralAdvancedLCDPnl : UserControl
    {
        public GeneralAdvancedLCDPnl()
        {
            InitializeComponent();
        }
    }
}
