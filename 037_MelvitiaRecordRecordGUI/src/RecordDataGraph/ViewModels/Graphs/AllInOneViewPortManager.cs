/*
 * Decides the X and Y ranges the chart shows on each range calculation, and replaces them with
 * data-derived ranges only when the axis asks for auto-ranging.
 */
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Melvitia.Record.RecordGUI.RecordDataGraph.ViewModels.Graphs
{
    public class AllInOneViewPortManager: ViewportManagerBase
    {
        #region Methods

        /// <summary>
        /// For Always or Once, X snaps to the axis's full data range; a null or undefined range, or
        /// any other AutoRange setting, keeps the current visible range.
        /// </summary>
        protected override IRange OnCalculateNewXRange(IAxis xAxis)
        {
            if (xAxis.AutoRange == AutoRange.Always || xAxis.AutoRange == AutoRange.Once)
            {
                IRange maxRange = xAxis.GetMaximumRange();

                if (maxRange != null && maxRange.IsDefined)
                {
                    return maxRange;
                }
            }

            return xAxis.VisibleRange;
        }

        /// <summary>
        /// Y is recalculated only for AutoRange.Always and only when the render pass has both point
        /// series and renderable series; Once leaves Y unchanged here.
        /// </summary>
        protected override IRange OnCalculateNewYRange(IAxis yAxis, RenderPassInfo renderPassInfo)
        {
            if (yAxis.AutoRange == AutoRange.Always && renderPassInfo.PointSeries != null && renderPassInfo.RenderableSeries != null)
            {
                IRange yRange = yAxis.CalculateYRange(renderPassInfo);

                if (yRange != null && yRange.IsDefined)
                {
                    return yRange;
                }
            }

            return yAxis.VisibleRange;
        }

        #endregion

    }
}
