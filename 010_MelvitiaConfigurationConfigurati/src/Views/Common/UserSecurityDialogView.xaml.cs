/*
 * Code-behind for a WPF user control; the constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Common
{
    public partial class UserSecurityDialogView : UserControl
    {
        public UserSecurityDialogView()
        {
            InitializeComponent();
        }
    }
}
