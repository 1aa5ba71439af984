/*
 * Stand-in for SciChart's chart surface (Abt.Controls.SciChart.Visuals.SciChartSurface): it holds
 * the X axis, the Y axes, the renderable series and the chart modifier, joins each series to its
 * axes and hands mouse events to the modifier. It renders no chart: its render surface and
 * modifier canvas are empty panels.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals.Axes;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Abt.Controls.SciChart.Visuals
{
    /// <summary>
    /// This stub's render surface is an empty canvas that never draws. SciChart's render surface
    /// draws the series.
    /// </summary>
    public class RenderSurface : Canvas, IRenderSurface
    {
    }

    public class AxisCollection : ObservableCollection<AxisBase>
    {
    }

    public class SciChartSurface : ContentControl, IDisposable
    {
        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register("XAxis", typeof(AxisBase), typeof(SciChartSurface), new PropertyMetadata(null, (d, e) => ((SciChartSurface)d).OnAxesChanged()));
        public static readonly DependencyProperty ChartModifierProperty = DependencyProperty.Register("ChartModifier", typeof(ChartModifierBase), typeof(SciChartSurface), new PropertyMetadata(null, OnChartModifierChanged));
        public static readonly DependencyProperty SeriesSourceProperty = DependencyProperty.Register("SeriesSource", typeof(ObservableCollection<IChartSeriesViewModel>), typeof(SciChartSurface), new PropertyMetadata(null, OnSeriesSourceChanged));

        private readonly Grid root = new Grid();

        public SciChartSurface()
        {
            YAxes.CollectionChanged += (s, e) => OnAxesChanged();
            RenderableSeries.CollectionChanged += (s, e) => OnAxesChanged();
            // No draw pass ever happens on this stub's surface. It only wires up the axes and
            // series and forwards mouse input to the modifier, so nothing appears on screen.
            RenderSurface = new RenderSurface();
            ModifierSurface = new ChartModifierSurface();
            root.Children.Add(RenderSurface);
            root.Children.Add(ModifierSurface);
            Content = root;

            MouseMove += (s, e) => ChartModifier?.OnModifierMouseMove(new ModifierMouseArgs(e.GetPosition(this)));
            MouseLeave += (s, e) => ChartModifier?.OnMasterMouseLeave(new ModifierMouseArgs(e.GetPosition(this)));
            MouseLeftButtonDown += OnMouseButtonDown;
            MouseLeftButtonUp += (s, e) => ChartModifier?.OnModifierMouseUp(new ModifierMouseArgs(e.GetPosition(this)));
            // Because this stub never renders, modifiers get the rendered message only when the
            // size changes. SciChart's surface sends it after every draw.
            SizeChanged += (s, e) => ChartModifier?.OnParentSurfaceRendered(new SciChartRenderedMessage(this));
        }

        public AxisBase XAxis { get => (AxisBase)GetValue(XAxisProperty); set => SetValue(XAxisProperty, value); }
        public AxisCollection YAxes { get; } = new AxisCollection();
        public ObservableCollection<IRenderableSeries> RenderableSeries { get; } = new ObservableCollection<IRenderableSeries>();
        public ChartModifierBase ChartModifier { get => (ChartModifierBase)GetValue(ChartModifierProperty); set => SetValue(ChartModifierProperty, value); }
        public ObservableCollection<IChartSeriesViewModel> SeriesSource { get => (ObservableCollection<IChartSeriesViewModel>)GetValue(SeriesSourceProperty); set => SetValue(SeriesSourceProperty, value); }

        public RenderSurface RenderSurface { get; private set; }
        public ChartModifierSurface ModifierSurface { get; private set; }

        public AxisBase YAxis => YAxes.FirstOrDefault();

        private void OnMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            var args = new ModifierMouseArgs(e.GetPosition(this));
            if (e.ClickCount == 2) ChartModifier?.OnModifierDoubleClick(args);
            else ChartModifier?.OnModifierMouseDown(args);
        }

        /// <summary>
        /// Marks the X axis and Y axes and gives each series the axes with its ids.
        /// </summary>
        private void OnAxesChanged()
        {
            if (XAxis != null)
            {
                XAxis.IsXAxis = true;
                XAxis.ParentSurface = this;
            }
            foreach (var y in YAxes)
            {
                y.IsXAxis = false;
                y.ParentSurface = this;
            }
            foreach (var series in RenderableSeries)
            {
                series.XAxis = XAxis;
                series.YAxis = YAxes.FirstOrDefault(y => y.AxisId == (series.YAxisId ?? AxisBase.DefaultAxisId)) ?? YAxes.FirstOrDefault();
            }
        }

        private static void OnChartModifierChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue is ChartModifierBase old)
            {
                old.OnDetached();
                old.ParentSurface = null;
            }
            if (e.NewValue is ChartModifierBase modifier)
            {
                modifier.ParentSurface = surface;
                modifier.OnAttached();
            }
        }

        private static void OnSeriesSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var surface = (SciChartSurface)d;
            if (e.OldValue is ObservableCollection<IChartSeriesViewModel> old) old.CollectionChanged -= surface.OnSeriesSourceItemsChanged;
            if (e.NewValue is ObservableCollection<IChartSeriesViewModel> now) now.CollectionChanged += surface.OnSeriesSourceItemsChanged;
            surface.OnSeriesSourceItemsChanged(null, null);
        }

        private void OnSeriesSourceItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RenderableSeries.Clear();
            if (SeriesSource == null) return;
            foreach (var vm in SeriesSource.Where(v => v.RenderSeries != null))
            {
                RenderableSeries.Add(vm.RenderSeries);
            }
        }

        public void ZoomExtents()
        {
            // ZoomExtents here only resets the visible ranges and starts no redraw, since this
            // stub's surface draws nothing.
            if (XAxis != null) XAxis.VisibleRange = XAxis.GetMaximumRange();
            foreach (var y in YAxes) y.VisibleRange = y.GetMaximumRange();
        }

        public void Dispose()
        {
            if (SeriesSource != null) SeriesSource.CollectionChanged -= OnSeriesSourceItemsChanged;
            ChartModifier = null;
            RenderableSeries.Clear();
        }
    }
}
