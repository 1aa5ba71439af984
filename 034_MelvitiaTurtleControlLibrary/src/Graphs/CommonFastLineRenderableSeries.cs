/*
 * A fast line series that also carries a unit text and an optional decimal count, both plain
 * settable properties.
 */
using System;
using System.Windows;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class CommonFastLineRenderableSeries : FastLineRenderableSeries
    {
        public String Unit { get; set; }
        public byte? QuantityDecs { get; set; }
    }
}
