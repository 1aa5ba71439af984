/*
 * Stand-in for the SciChart WPF chart library (Abt.Controls.SciChart), a commercial renderer that no
 * registry serves. It holds only the types and members that parts 027, 034 and 037 use: ranges,
 * chart series view models, hit-test results and the theme list. It draws nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using Abt.Controls.SciChart.Model.DataSeries;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.Visuals.Axes")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.Visuals.RenderableSeries")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.ChartModifiers")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "Abt.Controls.SciChart.Model.DataSeries")]

namespace Abt.Controls.SciChart
{
    public enum AutoRange { Once, Always, Never }

    public enum ExecuteOn { MouseLeftButton, MouseRightButton, MouseMiddleButton, MouseDoubleClick, MouseMove }

    public interface IRange
    {
        IComparable Min { get; }
        IComparable Max { get; }
        bool IsDefined { get; }
    }

    public class DoubleRange : IRange
    {
        public DoubleRange() { }
        public DoubleRange(double min, double max) { Min = min; Max = max; }
        public double Min { get; set; }
        public double Max { get; set; }
        IComparable IRange.Min => Min;
        IComparable IRange.Max => Max;
        public bool IsDefined => !double.IsNaN(Min) && !double.IsNaN(Max) && !double.IsInfinity(Min) && !double.IsInfinity(Max) && Min <= Max;
    }

    public class DateRange : IRange
    {
        public DateRange() { }
        public DateRange(DateTime min, DateTime max) { Min = min; Max = max; }
        public DateTime Min { get; set; }
        public DateTime Max { get; set; }
        IComparable IRange.Min => Min;
        IComparable IRange.Max => Max;
        public bool IsDefined => Min <= Max;
    }

    /// <summary>
    /// Turns chart values (numbers or DateTime) into doubles and back, for the axis and hit-test sums.
    /// </summary>
    public static class ComparableUtil
    {
        public static double ToDouble(IComparable value)
        {
            if (value == null) return double.NaN;
            if (value is DateTime) return ((DateTime)value).Ticks;
            if (value is TimeSpan) return ((TimeSpan)value).Ticks;
            return Convert.ToDouble(value);
        }

        public static IComparable FromDouble(double value, Type type)
        {
            if (type == typeof(DateTime)) return new DateTime((long)value);
            if (type == typeof(TimeSpan)) return new TimeSpan((long)value);
            return (IComparable)Convert.ChangeType(value, type);
        }
    }

    public interface IChartSeriesViewModel : INotifyPropertyChanged
    {
        IDataSeries DataSeries { get; set; }
        IRenderableSeries RenderSeries { get; set; }
    }

    public class ChartSeriesViewModel : IChartSeriesViewModel
    {
        private IDataSeries dataSeries;
        private IRenderableSeries renderSeries;

        public ChartSeriesViewModel(IDataSeries dataSeries, IRenderableSeries renderSeries)
        {
            this.dataSeries = dataSeries;
            this.renderSeries = renderSeries;
            if (renderSeries != null) renderSeries.DataSeries = dataSeries;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IDataSeries DataSeries
        {
            get { return dataSeries; }
            set { dataSeries = value; if (renderSeries != null) renderSeries.DataSeries = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DataSeries))); }
        }

        public IRenderableSeries RenderSeries
        {
            get { return renderSeries; }
            set { renderSeries = value; if (value != null) value.DataSeries = dataSeries; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RenderSeries))); }
        }
    }

    /// <summary>
    /// A pane of a multi-pane chart.
    /// </summary>
    public interface IChildPane
    {
        string Title { get; set; }
        ICommand ClosePaneCommand { get; set; }
        void ZoomExtents();
    }

    /// <summary>
    /// Result of a hit test: the data point found and where it lies in pixels.
    /// </summary>
    public struct HitTestInfo
    {
        public static readonly HitTestInfo Empty = new HitTestInfo { HitTestPoint = new Point(double.NaN, double.NaN) };

        public Point HitTestPoint { get; set; }
        public IComparable XValue { get; set; }
        public IComparable YValue { get; set; }
    }

    public interface IRenderSurface
    {
        double ActualWidth { get; }
        double ActualHeight { get; }
    }

    /// <summary>
    /// Sent to the modifiers after the surface has drawn.
    /// </summary>
    public class SciChartRenderedMessage
    {
        public SciChartRenderedMessage(object sender) { Sender = sender; }
        public object Sender { get; private set; }
    }

    /// <summary>
    /// What one draw pass holds: the series and their points.
    /// </summary>
    public class RenderPassInfo
    {
        public IRenderableSeries[] RenderableSeries { get; set; }
        public IDataSeries[] PointSeries { get; set; }
    }

    /// <summary>
    /// Decides the visible ranges of the axes before each draw.
    /// </summary>
    public abstract class ViewportManagerBase
    {
        protected virtual IRange OnCalculateNewXRange(IAxis xAxis) => xAxis.VisibleRange;
        protected virtual IRange OnCalculateNewYRange(IAxis yAxis, RenderPassInfo renderPassInfo) => yAxis.VisibleRange;
    }

    /// <summary>
    /// Named resource dictionaries that charts can take as their theme.
    /// </summary>
    public static class ThemeManager
    {
        private static readonly Dictionary<string, ResourceDictionary> themes = new Dictionary<string, ResourceDictionary>();

        public static void AddTheme(string themeName, ResourceDictionary dictionary)
        {
            themes[themeName] = dictionary;
        }
    }
}
