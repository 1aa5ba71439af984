/*
 * WPF code-behind; the constructor only calls InitializeComponent to load the content declared in
 * the paired XAML.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs
{
    /// <summary>
    /// Interaction logic for RecordDataGraphAllInOneBinar.xaml
    /// </summary>
    public partial class RecordDataGraphAllInOneBinar : UserControl
    {
        public RecordDataGraphAllInOneBinar()
        {
            InitializeComponent();
        }
    }
}
