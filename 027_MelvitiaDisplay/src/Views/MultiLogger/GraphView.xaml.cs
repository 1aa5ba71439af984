/*
 * Code-behind for the chart screen with one time axis and two numeric axes; it only loads markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Display.Views.MultiLogger
{
    /// <summary>
    /// Interaction logic for GraphView.xaml
    /// </summary>
    public partial class GraphView : UserControl
    {
        public GraphView()
        {
            InitializeComponent();
        }
    }
}
