/*
 * WPF user control whose constructor only loads its markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views
{
    public partial class OnlyContentView : UserControl
    {
        public OnlyContentView()
        {
            InitializeComponent();
        }
    }
}
