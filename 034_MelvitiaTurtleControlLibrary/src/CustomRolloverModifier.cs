/*
 * Draws a hover readout over the chart. Each mouse move clears the modifier surface, places a
 * vertical line at the cursor, and adds a dot and a label at each series' point under the cursor.
 * Label text and colour come from the AlarmRanges of the first series' AlarmPaletteProvider: alarm
 * boundaries read as start or end, and points inside an alarm get a red label. Mouse leave clears
 * everything.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using Abt.Controls.SciChart.Visuals;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using System.Linq;
using System.Collections.Generic;
using Melvitia.Turtle.ControlLibrary.Resources;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Melvitia.Turtle.ControlLibrary
{
    public class CustomRolloverModifier : ChartModifierBase
    {
        /// <summary>
        /// Changing LineBrush builds a new line through OnLineBrushChanged. The default Silver
        /// brush instance is shared by every modifier.
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush", typeof(Brush), typeof(CustomRolloverModifier), new PropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.Silver), OnLineBrushChanged));
        public static readonly DependencyProperty TextForegroundProperty = DependencyProperty.Register("TextForeground", typeof(Brush), typeof(CustomRolloverModifier), new PropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.White)));

        /// <summary>
        /// Reused on every mouse move. It is replaced rather than restyled when LineBrush changes,
        /// and the next move adds the new line after the surface is cleared.
        /// </summary>
        Line _line;

        public Brush TextForeground { get => (Brush)GetValue(TextForegroundProperty); set => SetValue(TextForegroundProperty, value); }

        public CustomRolloverModifier()
        {
            CreateLine(this);
        }

        public Brush LineBrush { get => (Brush)GetValue(LineBrushProperty); set => SetValue(LineBrushProperty, value); }

        private static void OnLineBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CreateLine(d as CustomRolloverModifier);
        }

        private static void CreateLine(CustomRolloverModifier modifier)
        {
            modifier._line = new Line() { Stroke = modifier.LineBrush, StrokeThickness = 1.0, IsHitTestVisible = false };
        }

        /// <summary>
        /// Finds the first range, in list order, whose start or end time equals the point exactly,
        /// checking the start first. It reports that boundary's LabelShared through sharedPoint.
        /// </summary>
        private bool IsOuterAlarmPoint(List<AlarmRange> alarmRanges, DateTime pointTime, ref bool sharedPoint)
        {
            for (int i = 0; i < alarmRanges.Count; i++)
                if (alarmRanges[i].StartPoint.X != null
                    && alarmRanges[i].StartPoint.X.Value == pointTime)
                {
                    sharedPoint = alarmRanges[i].StartPoint.LabelShared;
                    return true;
                }
                else
                    if (alarmRanges[i].EndPoint.X != null && alarmRanges[i].EndPoint.X.Value == pointTime)
                {
                    sharedPoint = alarmRanges[i].EndPoint.LabelShared;
                    return true;
                }
            return false;
        }
        /// <summary>
        /// Start is inclusive and end exclusive, so at a range's own start this returns true and at
        /// its own end false, unless another range covers that time. The caller relies on this to
        /// tell start labels from end labels.
        /// </summary>
        private bool IsAlarm(List<AlarmRange> alarmRanges, DateTime pointTime)
        {
            for (int i = 0; i < alarmRanges.Count; i++)
                if (alarmRanges[i].StartPoint.X != null
                    && alarmRanges[i].StartPoint.X <= pointTime
                    && (alarmRanges[i].EndPoint.X == null || alarmRanges[i].EndPoint.X > pointTime))
                    return true;
            return false;
        }

        /// <summary>
        /// Strict bounds, so a hit point lying exactly on an edge, such as X = 0, gets no marker or
        /// label.
        /// </summary>
        bool IsPointInsideCanvas(Point p, IRenderSurface surf)
        {
            return (p.X > 0 && p.X < surf.ActualWidth && p.Y > 0 && p.Y < surf.ActualHeight);
        }

        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            base.OnModifierMouseMove(e);

            var allSeries = this.ParentSurface.RenderableSeries;
            // Mouse position in ModifierSurface coordinates, used for both the line and the hit
            // test.
            Point pt = base.GetPointRelativeTo(e.MousePoint, ModifierSurface);

            // Draw the crosshair line
            _line.Y1 = 0;
            _line.Y2 = ModifierSurface.ActualHeight;
            _line.X1 = pt.X;
            _line.X2 = pt.X;

            // Clear the chart behind
            ModifierSurface.Clear();

            // Add line
            ModifierSurface.Children.Add(_line);

            // Each series is hit-tested at the cursor's X. Only hits inside the render surface get
            // a 6 px dot, centred by the 3 px offsets, and only DateTime X values get a label.
            foreach (var s in allSeries.Select(x => x.VerticalSliceHitTest(pt, false)).ToArray())
            {
                if (IsPointInsideCanvas(s.HitTestPoint, ParentSurface.RenderSurface))
                {
                    Ellipse ellipse = new Ellipse()
                    {
                        Width = 6,
                        Height = 6,
                        Fill = _line.Stroke,
                        IsHitTestVisible = false,
                    };
                    Canvas.SetLeft(ellipse, s.HitTestPoint.X - 3);
                    Canvas.SetTop(ellipse, s.HitTestPoint.Y - 3);

                    ModifierSurface.Children.Add(ellipse);

                    var xValue = s.XValue;
                    if (xValue is DateTime)
                    {
                        var xDateTimeValue = (DateTime)xValue;

                        // Stays as the "none" text when the first series has a palette provider
                        // other than AlarmPaletteProvider.
                        string yAsAlarm = StrLocal.FixCtrlLibValueAlarmNone;
                        bool sharedPoint = false, alarmAccepted = false;
                        if (s.XValue != null && (allSeries.Count > 0))
                        {
                            // Only the first series' palette decides the label for every series.
                            var palette = allSeries[0].PaletteProvider;
                            if (palette == null)
                                yAsAlarm = this.YAxis.FormatText(s.YValue);
                            else if (palette is AlarmPaletteProvider)
                            {
                                var outerAlarmPoint = IsOuterAlarmPoint((palette as AlarmPaletteProvider).AlarmRanges, xDateTimeValue, ref sharedPoint);
                                alarmAccepted = IsAlarm((palette as AlarmPaletteProvider).AlarmRanges, xDateTimeValue);
                                // At a boundary the label reads start or end instead of the value.
                                // The value is appended only when that boundary's LabelShared is
                                // set.
                                if (outerAlarmPoint)
                                {
                                    if (alarmAccepted)
                                        yAsAlarm = StrLocal.FixCtrlLibValueAlarmStart;
                                    else
                                        yAsAlarm = StrLocal.FixCtrlLibValueAlarmEnd;
                                    if (sharedPoint)
                                        yAsAlarm = yAsAlarm + ": " + this.YAxis.FormatText(s.YValue);
                                }
                                else
                                    yAsAlarm = this.YAxis.FormatText(s.YValue);
                            }
                        }
                        Border label = new Border
                        {
                            IsHitTestVisible = false,
                            BorderBrush = LineBrush,
                            BorderThickness = new Thickness(1.0),
                            Background = Brushes.LimeGreen,
                            CornerRadius = new CornerRadius(2f),
                            Child = new TextBlock() { Text = $"{yAsAlarm} ({XAxis.FormatText(s.XValue)})", FontSize = 11, Margin = new Thickness(3), Foreground = TextForeground }
                        };
                        // A red background marks points inside an alarm, including a start point;
                        // all other labels stay lime green.
                        if (alarmAccepted)
                            label.Background = new SolidColorBrush(System.Windows.Media.Colors.Red);

                        SetHorizontalPosition(label, ParentSurface.RenderSurface.ActualWidth, s.HitTestPoint.X);
                        SetVerticalPosition(label, ParentSurface.RenderSurface.ActualHeight, s.HitTestPoint.Y);

                        ModifierSurface.Children.Add(label);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the label, treated as 22 px high, inside the surface. Within 22 px of the bottom
        /// it is pinned to the bottom, and within 22 px of the top it is pinned to the top.
        /// Otherwise it is centred on the point: with height 300, Y = 100 gives top 89.
        /// </summary>
        private void SetVerticalPosition(Border b, double renderHeight, double pointY)
        {
            if (renderHeight - 22 < pointY)// labelul nu are voie sa iasa din suprafata controlului
                Canvas.SetBottom(b, 0);
            else
                if (pointY < 22)
                Canvas.SetTop(b, 0);
            else
                Canvas.SetTop(b, pointY - 11);
        }

        /// <summary>
        /// Near the right edge, the label is anchored by its right side 5 px left of the point.
        /// With width 800 and X = 700 that is Right = 105; otherwise Left = X + 5.
        /// </summary>
        private void SetHorizontalPosition(Border b, double renderWidth, double pointX)
        {
            if (renderWidth - 160 < pointX) // 160 to fit our label
                Canvas.SetRight(b, renderWidth - pointX + 5);
            else
                Canvas.SetLeft(b, pointX + 5);
        }
        /// <summary>
        /// Leaving the chart removes the line, dots and labels until the next move.
        /// </summary>
        public override void OnMasterMouseLeave(ModifierMouseArgs e)
        {
            base.OnMasterMouseLeave(e);
            this.ModifierSurface.Clear();
        }
        public override void OnParentSurfaceRendered(SciChartRenderedMessage e)
        {
            base.OnParentSurfaceRendered(e);
        }
    }
}
