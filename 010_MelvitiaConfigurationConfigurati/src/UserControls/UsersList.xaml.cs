/*
 * Code-behind for the UsersList user control; its constructor only loads the layout defined in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

using Melvitia.Configuration.Types;

namespace Melvitia.Configuration.ConfigurationGUI.UserControls
{
    /// <summary>
    /// Logika interakcji dla klasy UsersList.xaml
    /// </summary>
    public partial class UsersList : UserControl
    {
        public UsersList()
        {
            InitializeComponent();
        }
    }
}
