/*
 * Zooms the chart back to its full extents when the user double-clicks, animating the change over
 * half a second.
 */
using System;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs
{
    public class CustomZoomExtentsModifier: ChartModifierBase
    {
        #region Properties

        private TimeSpan Duration { get; set; }

        #endregion

        #region Constructors

        public CustomZoomExtentsModifier()
        {
            this.ExecuteOn = ExecuteOn.MouseDoubleClick;
            Duration = TimeSpan.FromMilliseconds(500);
        }

        #endregion

        #region Methods
        
        /// <summary>
        /// X animates to its maximum range whenever that range is defined. Y does so only when its
        /// AutoRange is Always, and any other Y setting keeps its current range.
        /// </summary>
        public override void OnModifierDoubleClick(ModifierMouseArgs e)
        {
            IRange xMaxRange = this.XAxis.GetMaximumRange();

            if (xMaxRange != null && xMaxRange.IsDefined)
            {
                this.XAxis.AnimateVisibleRangeTo(xMaxRange, Duration);
            }

            if (this.YAxis.AutoRange == AutoRange.Always)
            {
                IRange yMaxRange = this.YAxis.GetMaximumRange();

                if (yMaxRange != null && yMaxRange.IsDefined)
                {
                    this.YAxis.AnimateVisibleRangeTo(yMaxRange, Duration);
                }
            }
        }

        #endregion

    }
}
