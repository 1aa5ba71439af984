/*
 * Code-behind for a WPF user control; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger.SecurityViews
{
    public partial class NewPIN1DialogView : UserControl
    {
        public NewPIN1DialogView()
        {
            InitializeComponent();
        }
    }
}
