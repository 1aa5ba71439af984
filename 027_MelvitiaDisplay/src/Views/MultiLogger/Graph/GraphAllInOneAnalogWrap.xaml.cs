/*
 * Hosts a GraphAnalogView in this control's grid and releases it on Dispose, which clears each
 * series' DateTime/double data, removes the view from the grid and then disposes its chart, in
 * that order.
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
    /// Interaction logic for GraphAllInOneAnalogWrap.xaml
    /// </summary>
    public partial class GraphAllInOneAnalogWrap : UserControl, IDisposable
    {
        public GraphAnalogView Graph { get { return graph; } }
        GraphAnalogView graph = new GraphAnalogView();

        public GraphAllInOneAnalogWrap()
        {
            InitializeComponent();
            // Index 0 places the chart before the grid's XAML-declared children, so those draw on
            // top of it.
            grid.Children.Insert(0, graph);
        }

        #region IDisposable

        public void Dispose()
        {
            foreach (IRenderableSeries renderSerie in graph.AllInOneAnalogChart.RenderableSeries)
            {
                ((XyDataSeries<DateTime, double>)renderSerie.DataSeries).Clear();
            }
            grid.Children.Remove(graph);
            graph.AllInOneAnalogChart.Dispose();
            // From here on Graph returns null.
            graph = null;
        }

        #endregion IDisposable
    }
}
