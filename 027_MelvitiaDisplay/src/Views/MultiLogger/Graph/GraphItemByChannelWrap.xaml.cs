/*
 * Hosts a GraphItemByChannelView in this control's grid and releases it on Dispose, which clears
 * series data, removes the view from the grid and then disposes its ChartItem chart, in that
 * order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VM = Melvitia.Display.ViewModels.MultiLogger;
using Melvitia.Display.ViewModels.MultiLogger.Graph;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Abt.Controls.SciChart.Model.DataSeries;

namespace Melvitia.Display.Views.MultiLogger.Graph
{
    /// <summary>
    /// Interaction logic for GraphItemByChannelWrap.xaml
    /// </summary>
    public partial class GraphItemByChannelWrap : UserControl, IDisposable
    {
        public GraphItemByChannelView Graph { get { return graph; } }
        GraphItemByChannelView graph = new GraphItemByChannelView();

        public GraphItemByChannelWrap()
        {
            InitializeComponent();
            // Index 0 places the chart before the grid's XAML-declared children, so those draw on
            // top of it.
            grid.Children.Insert(0, graph);
        }

        #region IDisposable

        public void Dispose()
        {
            foreach (IRenderableSeries renderSerie in graph.ChartItem.RenderableSeries)
            {
                // Series with no data series attached are skipped rather than cast and cleared.
                if (renderSerie.DataSeries != null)
                {
                    ((XyDataSeries<DateTime, double>)renderSerie.DataSeries).Clear();
                }
            }
            grid.Children.Remove(graph);
            graph.ChartItem.Dispose();
            // From here on Graph returns null.
            graph = null;
        }

        #endregion IDisposable
    }
}
