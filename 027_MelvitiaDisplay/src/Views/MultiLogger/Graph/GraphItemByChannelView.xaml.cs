/*
 * Code-behind for GraphItemByChannelView that only loads its XAML layout; GraphItemByChannelWrap
 * reaches the ChartItem chart it declares through this view to clear and dispose it.
 */
using System.Windows;
using System.Windows.Controls;
using AbtSci = Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using VM = Melvitia.Display.ViewModels.MultiLogger;
using VMG = Melvitia.Display.ViewModels.MultiLogger.Graph;
using Melvitia.Display.ViewModels.MultiLogger.Graph;

namespace Melvitia.Display.Views.MultiLogger.Graph
{
    /// <summary>
    /// Interaction logic for GraphItemByChannelView.xaml
    /// </summary>
    public partial class GraphItemByChannelView : UserControl
    {
        public GraphItemByChannelView()
        {
            InitializeComponent();
        }
    }
}
