/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger
{
    public partial class ULoggerSimpleView : UserControl
    {
        public ULoggerSimpleView()
        {
            InitializeComponent();
        }
    }
}
