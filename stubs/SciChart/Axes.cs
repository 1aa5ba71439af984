/*
 * Stand-in for SciChart's axes (Abt.Controls.SciChart.Visuals.Axes): an axis keeps its visible
 * range, works out the full range of the series drawn against it, maps values to pixels along the
 * surface and formats values as text. It draws nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals.Axes
{
    public interface ILabelProvider
    {
        void Init(IAxis parentAxis);
        void OnBeginAxisDraw();
        string FormatLabel(IComparable dataValue);
        string FormatCursorLabel(IComparable dataValue);
    }

    public class NumericLabelProvider : ILabelProvider
    {
        public IAxis ParentAxis { get; private set; }

        public virtual void Init(IAxis parentAxis)
        {
            ParentAxis = parentAxis;
        }

        public virtual void OnBeginAxisDraw()
        {
        }

        public virtual string FormatLabel(IComparable dataValue)
        {
            string format = ParentAxis != null ? ParentAxis.TextFormatting : null;
            return ComparableUtil.ToDouble(dataValue).ToString(string.IsNullOrEmpty(format) ? "0.##" : format);
        }

        public virtual string FormatCursorLabel(IComparable dataValue)
        {
            return FormatLabel(dataValue);
        }
    }

    public interface IAxis
    {
        string Id { get; set; }
        bool IsXAxis { get; set; }
        AutoRange AutoRange { get; set; }
        IRange VisibleRange { get; set; }
        string TextFormatting { get; set; }
        ILabelProvider LabelProvider { get; set; }
        Visibility Visibility { get; set; }
        string FormatText(IComparable value);
        IRange GetMaximumRange();
        IRange CalculateYRange(RenderPassInfo renderPassInfo);
        void AnimateVisibleRangeTo(IRange to, TimeSpan duration);
        double GetCoordinate(IComparable value);
        IComparable GetDataValue(double pixelCoordinate);
    }

    public abstract class AxisBase : Control, IAxis, INotifyPropertyChanged
    {
        public const string DefaultAxisId = "DefaultAxisId";

        public static readonly DependencyProperty AutoRangeProperty = DependencyProperty.Register("AutoRange", typeof(AutoRange), typeof(AxisBase), new PropertyMetadata(AutoRange.Once, OnAnyPropertyChanged));
        public static readonly DependencyProperty VisibleRangeProperty = DependencyProperty.Register("VisibleRange", typeof(IRange), typeof(AxisBase), new PropertyMetadata(null, OnAnyPropertyChanged));
        public static readonly DependencyProperty AxisIdProperty = DependencyProperty.Register("AxisId", typeof(string), typeof(AxisBase), new PropertyMetadata(DefaultAxisId, OnAnyPropertyChanged));
        public static readonly DependencyProperty TextFormattingProperty = DependencyProperty.Register("TextFormatting", typeof(string), typeof(AxisBase), new PropertyMetadata(null, OnAnyPropertyChanged));
        public static readonly DependencyProperty LabelProviderProperty = DependencyProperty.Register("LabelProvider", typeof(ILabelProvider), typeof(AxisBase), new PropertyMetadata(null, OnLabelProviderChanged));

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The surface that draws this axis; it sets this when the axis is added to it.
        /// </summary>
        public SciChartSurface ParentSurface { get; internal set; }

        public bool IsXAxis { get; set; }

        public AutoRange AutoRange { get => (AutoRange)GetValue(AutoRangeProperty); set => SetValue(AutoRangeProperty, value); }
        public IRange VisibleRange { get => (IRange)GetValue(VisibleRangeProperty); set => SetValue(VisibleRangeProperty, value); }
        public string AxisId { get => (string)GetValue(AxisIdProperty); set => SetValue(AxisIdProperty, value); }
        public string Id { get => AxisId; set => AxisId = value; }
        public string TextFormatting { get => (string)GetValue(TextFormattingProperty); set => SetValue(TextFormattingProperty, value); }
        public ILabelProvider LabelProvider { get => (ILabelProvider)GetValue(LabelProviderProperty); set => SetValue(LabelProviderProperty, value); }

        private static void OnAnyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((AxisBase)d).PropertyChanged?.Invoke(d, new PropertyChangedEventArgs(e.Property.Name));
        }

        private static void OnLabelProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (e.NewValue as ILabelProvider)?.Init((IAxis)d);
            OnAnyPropertyChanged(d, e);
        }

        protected abstract string FormatDefault(IComparable value);

        public string FormatText(IComparable value)
        {
            if (value == null) return string.Empty;
            return LabelProvider != null ? LabelProvider.FormatCursorLabel(value) : FormatDefault(value);
        }

        private IEnumerable<IRenderableSeries> OwnSeries()
        {
            if (ParentSurface == null) return Enumerable.Empty<IRenderableSeries>();
            return ParentSurface.RenderableSeries.Where(s => s.DataSeries != null && s.DataSeries.Count > 0
                && (IsXAxis ? (s.XAxisId ?? DefaultAxisId) : (s.YAxisId ?? DefaultAxisId)) == (AxisId ?? DefaultAxisId));
        }

        /// <summary>
        /// The range that shows every point of the series drawn against this axis.
        /// </summary>
        public IRange GetMaximumRange()
        {
            var series = OwnSeries().Select(s => s.DataSeries).ToArray();
            if (series.Length == 0) return VisibleRange;
            if (IsXAxis)
            {
                double min = series.Min(s => ComparableUtil.ToDouble(s.XMin));
                double max = series.Max(s => ComparableUtil.ToDouble(s.XMax));
                return MakeRange(min, max, series[0].XMin.GetType());
            }
            return CalculateYRange(new RenderPassInfo { PointSeries = series, RenderableSeries = OwnSeries().ToArray() });
        }

        /// <summary>
        /// This stub takes the whole Y range of each series, with no regard to which points fall
        /// inside the visible X range; SciChart's own Y range calculation works only from the
        /// points inside that window.
        /// </summary>
        public IRange CalculateYRange(RenderPassInfo renderPassInfo)
        {
            if (renderPassInfo == null || renderPassInfo.PointSeries == null) return null;
            var ranges = renderPassInfo.PointSeries.Where(s => s != null).Select(s => s.GetYRange()).Where(r => r != null).ToArray();
            if (ranges.Length == 0) return null;
            return new DoubleRange(ranges.Min(r => ComparableUtil.ToDouble(r.Min)), ranges.Max(r => ComparableUtil.ToDouble(r.Max)));
        }

        protected virtual IRange MakeRange(double min, double max, Type valueType)
        {
            return new DoubleRange(min, max);
        }

        /// <summary>
        /// The stand-in does not animate: the range is set at once.
        /// </summary>
        public void AnimateVisibleRangeTo(IRange to, TimeSpan duration)
        {
            VisibleRange = to;
        }

        private double Length()
        {
            if (ParentSurface == null) return 0;
            return IsXAxis ? ParentSurface.RenderSurface.ActualWidth : ParentSurface.RenderSurface.ActualHeight;
        }

        /// <summary>
        /// Pixel position of a value: X grows to the right, Y grows upwards.
        /// </summary>
        public double GetCoordinate(IComparable value)
        {
            IRange range = VisibleRange ?? GetMaximumRange();
            if (range == null) return double.NaN;
            double min = ComparableUtil.ToDouble(range.Min), max = ComparableUtil.ToDouble(range.Max);
            double part = max > min ? (ComparableUtil.ToDouble(value) - min) / (max - min) : 0.5;
            return IsXAxis ? part * Length() : (1 - part) * Length();
        }

        public IComparable GetDataValue(double pixelCoordinate)
        {
            IRange range = VisibleRange ?? GetMaximumRange();
            double length = Length();
            if (range == null || length <= 0) return null;
            double min = ComparableUtil.ToDouble(range.Min), max = ComparableUtil.ToDouble(range.Max);
            double part = IsXAxis ? pixelCoordinate / length : 1 - pixelCoordinate / length;
            return ComparableUtil.FromDouble(min + part * (max - min), range.Min.GetType());
        }
    }

    public class NumericAxis : AxisBase
    {
        protected override string FormatDefault(IComparable value)
        {
            return ComparableUtil.ToDouble(value).ToString(string.IsNullOrEmpty(TextFormatting) ? "0.##" : TextFormatting);
        }
    }

    public class DateTimeAxis : AxisBase
    {
        protected override string FormatDefault(IComparable value)
        {
            DateTime time = value is DateTime ? (DateTime)value : new DateTime((long)ComparableUtil.ToDouble(value));
            return string.IsNullOrEmpty(TextFormatting) ? time.ToString() : time.ToString(TextFormatting);
        }

        protected override IRange MakeRange(double min, double max, Type valueType)
        {
            return new DateRange(new DateTime((long)min), new DateTime((long)max));
        }
    }
}
