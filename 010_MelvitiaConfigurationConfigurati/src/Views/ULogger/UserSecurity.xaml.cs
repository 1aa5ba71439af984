/*
 * WPF user control whose constructor only loads its markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.ULogger
{
    public partial class UserSecurity : UserControl
    {
        public UserSecurity()
        {
            InitializeComponent();
        }
    }
}
