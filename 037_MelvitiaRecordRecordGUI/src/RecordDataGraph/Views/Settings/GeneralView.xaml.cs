/*
 * Code-behind of a WPF user control; construction only loads its XAML content via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Settings
{
    /// <summary>
    /// Interaction logic for GeneralView.xaml
    /// </summary>
    public partial class GeneralView : UserControl
    {
        public GeneralView()
        {
            InitializeComponent();
        }
    }
}
