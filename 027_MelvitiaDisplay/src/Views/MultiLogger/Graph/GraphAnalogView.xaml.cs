/*
 * Code-behind for the analog chart view, whose handler keeps the view model's second Y axis
 * visible only while at least one series is plotted against it.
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
using System.ComponentModel;

namespace Melvitia.Display.Views.MultiLogger.Graph
{
    /// <summary>
    /// Interaction logic for GraphAnalogView.xaml
    /// </summary>
    public partial class GraphAnalogView : UserControl
    {
        public GraphAnalogView()
        {
            InitializeComponent();
        }
        void Y2Axis_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A DataContext of any other type leaves the visibility unchanged.
            VM.Graph.AllInOneItemViewModel viewModel = (this.DataContext is VM.Graph.AllInOneItemViewModel) ? this.DataContext as VM.Graph.AllInOneItemViewModel : null;
            if (viewModel == null)
                return;

            // Stops at the first series whose YAxisId is "y2Axis": with three series where the
            // second uses it, the axis is shown after two checks; with no match or no series it is
            // collapsed.
            for (int i = 0; i < viewModel.SeriesViewModels.Count; i++)
            {
                if (viewModel.SeriesViewModels[i].RenderSeries.YAxisId == "y2Axis")
                {
                    viewModel.Y2AxisVisibility = Visibility.Visible;
                    return;
                }
            }

            viewModel.Y2AxisVisibility = Visibility.Collapsed;
        }
    }
}
