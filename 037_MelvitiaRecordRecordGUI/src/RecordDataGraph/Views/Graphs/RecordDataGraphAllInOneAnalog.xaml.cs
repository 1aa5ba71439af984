/*
 * Shows the combined analog chart and keeps its secondary Y axis visible only while some series is
 * drawn against it. Whenever a property of the secondary axis changes, the handler scans the
 * series of the chart model given to the constructor. It then shows or collapses the axis held by
 * that model.
 */
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.Views.Graphs
{
    /// <summary>
    /// Interaction logic for the combo record data graph.
    /// </summary>
    public partial class RecordDataGraphAllInOneAnalog : UserControl
    {
        #region Fields

        private AllInOneViewModel controlVM = null;

        #endregion

        #region Constructors

        public RecordDataGraphAllInOneAnalog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor that takes a control view model.
        /// </summary>
        /// <param name="aControlVM">Graph view model.</param>
        public RecordDataGraphAllInOneAnalog(AllInOneViewModel aControlVM)
        {
            // Set the view model.
            controlVM = aControlVM;

            InitializeComponent();
        }

        #endregion

        #region Addition functions

        private void secondYAxis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The parameterless constructor leaves controlVM null, so the axis is then never shown
            // or hidden here.
            if (controlVM == null)
            {
                return;
            }
            // The scan stops at the first series whose YAxisId is "y2ax", the id the secondary
            // axis declares in markup. For example, with three series where the second uses y2ax,
            // the axis becomes Visible after two checks.
            for (int i = 0; i < controlVM.AnalogViewModel.ItemVM.GraphSeriesViewModels.Count; i++)
            {
                Abt.Controls.SciChart.IChartSeriesViewModel graph = controlVM.AnalogViewModel.ItemVM.GraphSeriesViewModels[i];

                // Check series associate axes exists.
                if (graph.RenderSeries.YAxisId == "y2ax")
                {
                    controlVM.AnalogViewModel.Y2AxisRef.Visibility = System.Windows.Visibility.Visible;
                    return;
                }
            }
            // Reached only when no series uses y2ax, including when there are no series, so the
            // axis is collapsed.
            controlVM.AnalogViewModel.Y2AxisRef.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
