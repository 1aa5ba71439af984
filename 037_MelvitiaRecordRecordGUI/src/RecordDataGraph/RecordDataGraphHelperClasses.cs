using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows;

namespace Melvitia.Record.RecordGUI.RecordDataGraph
{
}
