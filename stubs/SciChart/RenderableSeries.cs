/*
 * Stand-in for SciChart's renderable series (Abt.Controls.SciChart.Visuals.RenderableSeries): a
 * series ties a data series to its axes, colour and palette provider, and finds the point under a
 * pixel column (vertical slice hit test). It draws nothing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Abt.Controls.SciChart.Visuals.RenderableSeries
{
    /// <summary>
    /// Gives a colour for single points of a series; null keeps the series colour.
    /// </summary>
    public interface IPaletteProvider
    {
        Color? GetColor(IRenderableSeries series, double xValue, double yValue);
        Color? OverrideColor(IRenderableSeries series, double xValue, double openValue, double highValue, double lowValue, double closeValue);
    }

    public abstract class PaletteProviderBase : IPaletteProvider
    {
        public virtual Color? GetColor(IRenderableSeries series, double xValue, double yValue)
        {
            return null;
        }

        public virtual Color? OverrideColor(IRenderableSeries series, double xValue, double openValue, double highValue, double lowValue, double closeValue)
        {
            return null;
        }
    }

    public interface IRenderableSeries
    {
        IDataSeries DataSeries { get; set; }
        Color SeriesColor { get; set; }
        string XAxisId { get; set; }
        string YAxisId { get; set; }
        IAxis XAxis { get; set; }
        IAxis YAxis { get; set; }
        IPaletteProvider PaletteProvider { get; set; }
        bool IsVisible { get; }
        HitTestInfo VerticalSliceHitTest(Point rawPoint);
        HitTestInfo VerticalSliceHitTest(Point rawPoint, bool interpolate);
    }

    public abstract class BaseRenderableSeries : FrameworkElement, IRenderableSeries
    {
        public static readonly DependencyProperty DataSeriesProperty = DependencyProperty.Register("DataSeries", typeof(IDataSeries), typeof(BaseRenderableSeries), new PropertyMetadata(null));
        public static readonly DependencyProperty SeriesColorProperty = DependencyProperty.Register("SeriesColor", typeof(Color), typeof(BaseRenderableSeries), new PropertyMetadata(Colors.White));
        public static readonly DependencyProperty XAxisIdProperty = DependencyProperty.Register("XAxisId", typeof(string), typeof(BaseRenderableSeries), new PropertyMetadata(AxisBase.DefaultAxisId));
        public static readonly DependencyProperty YAxisIdProperty = DependencyProperty.Register("YAxisId", typeof(string), typeof(BaseRenderableSeries), new PropertyMetadata(AxisBase.DefaultAxisId));
        public static readonly DependencyProperty PaletteProviderProperty = DependencyProperty.Register("PaletteProvider", typeof(IPaletteProvider), typeof(BaseRenderableSeries), new PropertyMetadata(null));
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(int), typeof(BaseRenderableSeries), new PropertyMetadata(1));

        public IDataSeries DataSeries { get => (IDataSeries)GetValue(DataSeriesProperty); set => SetValue(DataSeriesProperty, value); }
        public Color SeriesColor { get => (Color)GetValue(SeriesColorProperty); set => SetValue(SeriesColorProperty, value); }
        public string XAxisId { get => (string)GetValue(XAxisIdProperty); set => SetValue(XAxisIdProperty, value); }
        public string YAxisId { get => (string)GetValue(YAxisIdProperty); set => SetValue(YAxisIdProperty, value); }
        public IPaletteProvider PaletteProvider { get => (IPaletteProvider)GetValue(PaletteProviderProperty); set => SetValue(PaletteProviderProperty, value); }
        public int StrokeThickness { get => (int)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }

        /// <summary>
        /// The axes the surface found for XAxisId and YAxisId.
        /// </summary>
        public IAxis XAxis { get; set; }
        public IAxis YAxis { get; set; }

        public HitTestInfo VerticalSliceHitTest(Point rawPoint)
        {
            return VerticalSliceHitTest(rawPoint, false);
        }

        /// <summary>
        /// The point whose X lies nearest to the X value under the pixel column of rawPoint.
        /// </summary>
        public HitTestInfo VerticalSliceHitTest(Point rawPoint, bool interpolate)
        {
            // In this stub, interpolate is ignored and the result is always the stored point whose
            // X lies nearest, found by a scan over every point. In SciChart, passing true can give
            // a Y value interpolated between the two neighbouring points.
            IDataSeries data = DataSeries;
            if (data == null || data.Count == 0 || XAxis == null) return HitTestInfo.Empty;
            IComparable xAtPixel = XAxis.GetDataValue(rawPoint.X);
            if (xAtPixel == null) return HitTestInfo.Empty;
            double x = ComparableUtil.ToDouble(xAtPixel);
            int nearest = 0;
            double best = double.MaxValue;
            for (int i = 0; i < data.Count; i++)
            {
                double distance = Math.Abs(ComparableUtil.ToDouble(data.GetXValue(i)) - x);
                if (distance < best)
                {
                    best = distance;
                    nearest = i;
                }
            }
            IComparable xValue = data.GetXValue(nearest), yValue = data.GetYValue(nearest);
            return new HitTestInfo
            {
                XValue = xValue,
                YValue = yValue,
                HitTestPoint = new Point(XAxis.GetCoordinate(xValue), YAxis != null ? YAxis.GetCoordinate(yValue) : double.NaN)
            };
        }
    }

    public class FastLineRenderableSeries : BaseRenderableSeries
    {
        public static readonly DependencyProperty IsDigitalLineProperty = DependencyProperty.Register("IsDigitalLine", typeof(bool), typeof(FastLineRenderableSeries), new PropertyMetadata(false));

        /// <summary>
        /// Draws steps instead of slopes between points.
        /// </summary>
        public bool IsDigitalLine { get => (bool)GetValue(IsDigitalLineProperty); set => SetValue(IsDigitalLineProperty, value); }
    }
}
