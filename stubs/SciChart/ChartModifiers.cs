/*
 * Stand-in for SciChart's chart modifiers (Abt.Controls.SciChart.ChartModifiers): a modifier is
 * attached to a surface, gets its mouse events and draws its own marks on the modifier canvas.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Abt.Controls.SciChart.ChartModifiers
{
    public enum LegendPlacement { Inside, Top, Left, Right, Bottom }

    public class ModifierMouseArgs : EventArgs
    {
        public ModifierMouseArgs() { }
        public ModifierMouseArgs(Point mousePoint) { MousePoint = mousePoint; }

        /// <summary>
        /// Mouse position relative to the surface.
        /// </summary>
        public Point MousePoint { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// The canvas above the chart on which modifiers draw.
    /// </summary>
    public class ChartModifierSurface : Canvas
    {
        public void Clear()
        {
            Children.Clear();
        }
    }

    public abstract class ChartModifierBase : FrameworkElement
    {
        public static readonly DependencyProperty ExecuteOnProperty = DependencyProperty.Register("ExecuteOn", typeof(ExecuteOn), typeof(ChartModifierBase), new PropertyMetadata(ExecuteOn.MouseLeftButton));

        public ExecuteOn ExecuteOn { get => (ExecuteOn)GetValue(ExecuteOnProperty); set => SetValue(ExecuteOnProperty, value); }

        /// <summary>
        /// The surface this modifier is attached to.
        /// </summary>
        public SciChartSurface ParentSurface { get; internal set; }

        public ChartModifierSurface ModifierSurface => ParentSurface?.ModifierSurface;

        public IAxis XAxis => ParentSurface?.XAxis;

        public IAxis YAxis => ParentSurface?.YAxes.FirstOrDefault();

        /// <summary>
        /// A point given relative to the surface, made relative to the element.
        /// </summary>
        public Point GetPointRelativeTo(Point point, UIElement relativeTo)
        {
            if (ParentSurface == null || relativeTo == null || !ParentSurface.IsAncestorOf(relativeTo)) return point;
            return ParentSurface.TranslatePoint(point, relativeTo);
        }

        public virtual void OnAttached() { }
        public virtual void OnDetached() { }
        public virtual void OnModifierMouseDown(ModifierMouseArgs e) { }
        public virtual void OnModifierMouseUp(ModifierMouseArgs e) { }
        public virtual void OnModifierMouseMove(ModifierMouseArgs e) { }
        public virtual void OnModifierDoubleClick(ModifierMouseArgs e) { }
        public virtual void OnMasterMouseLeave(ModifierMouseArgs e) { }
        public virtual void OnParentSurfaceRendered(SciChartRenderedMessage e) { }
    }

    /// <summary>
    /// Several modifiers attached to one surface; each event goes to all of them in turn.
    /// </summary>
    [ContentProperty("ChildModifiers")]
    public class ModifierGroup : ChartModifierBase
    {
        public ModifierGroup()
        {
            ChildModifiers.CollectionChanged += (s, e) => { foreach (var m in ChildModifiers) m.ParentSurface = ParentSurface; };
        }

        public ModifierGroup(params ChartModifierBase[] modifiers) : this()
        {
            foreach (var m in modifiers) ChildModifiers.Add(m);
        }

        public ObservableCollection<ChartModifierBase> ChildModifiers { get; } = new ObservableCollection<ChartModifierBase>();

        public override void OnAttached() { foreach (var m in ChildModifiers) { m.ParentSurface = ParentSurface; m.OnAttached(); } }
        public override void OnDetached() { foreach (var m in ChildModifiers) m.OnDetached(); }
        public override void OnModifierMouseDown(ModifierMouseArgs e) { foreach (var m in ChildModifiers) m.OnModifierMouseDown(e); }
        public override void OnModifierMouseUp(ModifierMouseArgs e) { foreach (var m in ChildModifiers) m.OnModifierMouseUp(e); }
        public override void OnModifierMouseMove(ModifierMouseArgs e) { foreach (var m in ChildModifiers) m.OnModifierMouseMove(e); }
        public override void OnModifierDoubleClick(ModifierMouseArgs e) { foreach (var m in ChildModifiers) m.OnModifierDoubleClick(e); }
        public override void OnMasterMouseLeave(ModifierMouseArgs e) { foreach (var m in ChildModifiers) m.OnMasterMouseLeave(e); }
        public override void OnParentSurfaceRendered(SciChartRenderedMessage e) { foreach (var m in ChildModifiers) m.OnParentSurfaceRendered(e); }
    }

    /// <summary>
    /// Shows the names and colours of the series; the stand-in keeps only its placement settings.
    /// </summary>
    public class LegendModifier : ChartModifierBase
    {
        public static readonly DependencyProperty LegendPlacementProperty = DependencyProperty.Register("LegendPlacement", typeof(LegendPlacement), typeof(LegendModifier), new PropertyMetadata(LegendPlacement.Inside));
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(LegendModifier), new PropertyMetadata(Orientation.Vertical));
        public static readonly DependencyProperty ShowLegendProperty = DependencyProperty.Register("ShowLegend", typeof(bool), typeof(LegendModifier), new PropertyMetadata(false));

        public LegendPlacement LegendPlacement { get => (LegendPlacement)GetValue(LegendPlacementProperty); set => SetValue(LegendPlacementProperty, value); }
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
        public bool ShowLegend { get => (bool)GetValue(ShowLegendProperty); set => SetValue(ShowLegendProperty, value); }
    }
}
