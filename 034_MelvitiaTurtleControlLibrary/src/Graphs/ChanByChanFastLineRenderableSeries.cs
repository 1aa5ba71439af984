/*
 * Fast line series that adds only a settable ChanByChanFastLineType value to
 * CommonFastLineRenderableSeries.
 */
using System.Windows;


namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class ChanByChanFastLineRenderableSeries : CommonFastLineRenderableSeries
    {
        public ChanByChanFastLineTypeEnum ChanByChanFastLineType { get; set; }

        public ChanByChanFastLineRenderableSeries() : base()
        {
        }
    }
}
