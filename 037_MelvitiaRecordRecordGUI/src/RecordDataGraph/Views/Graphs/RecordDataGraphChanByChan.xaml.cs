/*
 * WPF user control whose constructor just calls InitializeComponent, loading the layout declared
 * in its XAML file.
 */
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs
{
    /// <summary>
    /// Interaction logic for RecordDataGraphChanByChan.xaml
    /// </summary>
    public partial class RecordDataGraphChanByChan : UserControl
    {
        public RecordDataGraphChanByChan()
        {
            InitializeComponent();
        }
    }
}
