/*
 * Code-behind for the combined chart control; it only loads the control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs
{
    public partial class RecordDataGraphAllInOne : UserControl
    {
        public RecordDataGraphAllInOne()
        {
            InitializeComponent();
        }
    }
}
