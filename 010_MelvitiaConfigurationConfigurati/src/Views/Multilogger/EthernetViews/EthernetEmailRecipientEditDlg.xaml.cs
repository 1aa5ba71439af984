/*
 * Code-behind for a WPF user control; its constructor does nothing but load the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.EthernetViews
{
    public partial class EthernetEmailRecipientEditDlg : UserControl
    {
        public EthernetEmailRecipientEditDlg()
        {
            InitializeComponent();
        }
    }
}
