/*
 * WPF user control whose constructor only loads its markup via InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Configuration.ConfigurationGUI.Views.Multilogger
{
    public partial class Summary : UserControl
    {
        public Summary()
        {
            InitializeComponent();
        }
    }
}
