/*
 * Declares a two-value state enum and a parameterless delegate type in the graph namespace, for
 * other code to use.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.Record.RecordGUI.RecordDataGrid.ViewModels;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels;
using Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Settings;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using Melvitia.Record.RecordGUI.RecordDataGrid.Views.ItemGridPnls;

namespace Melvitia.Record.RecordGUI.RecordDataGraph
{
    public enum BinarStateType
    {
        trueState,
        falseState
    }

    /// <summary>
    /// Takes no arguments and returns nothing, so handlers learn only that the event occurred.
    /// </summary>
    public delegate void GraphOptionsEnableEvent();
}
