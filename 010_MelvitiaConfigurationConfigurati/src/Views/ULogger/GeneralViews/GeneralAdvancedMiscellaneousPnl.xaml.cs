/*
 * Code-behind for a WPF user control; its constructor does nothing but load the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.GeneralViews
{
    public partial class GeneralAdvancedMiscellaneousPnl : UserControl
    {
        public GeneralAdvancedMiscellaneousPnl()
        {
            InitializeComponent();
        }
    }
}
