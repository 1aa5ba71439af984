/*
 * WPF user control code-behind whose constructor just loads the markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews
{
    public partial class ModemKeepAliveSMSPnl : UserControl
    {
        public ModemKeepAliveSMSPnl()
        {
            InitializeComponent();
        }
    }
}
