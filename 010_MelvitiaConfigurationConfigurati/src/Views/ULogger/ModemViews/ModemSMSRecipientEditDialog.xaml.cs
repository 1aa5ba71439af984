/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger.ModemViews
{
    public partial class ModemSMSRecipientEditDialog : UserControl
    {
        public ModemSMSRecipientEditDialog()
        {
            InitializeComponent();
        }
    }
}
