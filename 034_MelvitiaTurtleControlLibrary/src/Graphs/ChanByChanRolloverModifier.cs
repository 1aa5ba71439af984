/*
 * Draws a cursor on a SciChart chart as the mouse moves: a vertical line across the modifier
 * surface, a small dot where the main series is hit, and a tooltip placed beside that dot. If the
 * parent has exactly one renderable series, that series is used. Otherwise the series typed main,
 * min and max are picked, and the tooltip lists average, minimum and maximum. The main series'
 * palette provider decides the text: its alarm ranges mark alarm start and end points and turn the
 * tooltip red inside an alarm. Each move clears the surface and redraws everything; leaving the
 * master surface clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.ChartModifiers;
using System.Windows.Controls;
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using Melvitia.Turtle.ControlLibrary.Graphs;
using System.Linq.Expressions;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class ChanByChanRolloverModifier : ChartModifierBase
    {
        #region Line Property
        /// <summary>
        /// LineBrush defaults to silver. A change rebuilds _line through OnLineBrushChanged, and
        /// the cursor dot copies the line's stroke, so both follow the new brush.
        /// </summary>
        public static readonly DependencyProperty LineBrushProperty = DependencyProperty.Register("LineBrush",
            typeof(Brush), typeof(ChanByChanRolloverModifier), new PropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.Silver), OnLineBrushChanged));

        public Brush LineBrush
        {
            get { return (Brush)GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        #endregion

        #region FANCHART TEXTFOREGROUND PROPERTY

        /// <summary>
        /// TextForeground is read on every mouse move when the tooltip is built, so a change shows
        /// on the next move without rebuilding anything.
        /// </summary>
        public static readonly DependencyProperty TextForegroundProperty = DependencyProperty.Register("TextForeground",
            typeof(Brush), typeof(ChanByChanRolloverModifier), new PropertyMetadata(new SolidColorBrush(System.Windows.Media.Colors.White)));

        public Brush TextForeground
        {
            get { return (Brush)GetValue(TextForegroundProperty); }
            set { SetValue(TextForegroundProperty, value); }
        }

        #endregion

        /// <summary>
        /// The single cursor line, built once per brush and added again to ModifierSurface after
        /// every Clear, with only its coordinates updated on each move.
        /// </summary>
        Line _line;

        public ChanByChanRolloverModifier()
        {
            // Building the line here means _line is never null when the first mouse move arrives,
            // even if LineBrush is never set.
            CreateLine(this);
        }

        private static void OnLineBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ChanByChanRolloverModifier modifier = d as ChanByChanRolloverModifier;
            // Replacing the instance leaves any old line on ModifierSurface until the next mouse
            // move clears it.
            CreateLine(modifier);
        }

        private static void CreateLine(ChanByChanRolloverModifier modifier)
        {
            modifier._line = new Line
            {
                Stroke = modifier.LineBrush,
                StrokeThickness = 1.0,
                IsHitTestVisible = false
            };
        }

        /// <summary>
        /// Returns true when pointTime exactly equals the start or end of any range, checking
        /// ranges in order and each start before its end. The first match's LabelShared goes into
        /// sharedPoint; with no match, sharedPoint keeps its value. For example, with range
        /// 10:00–10:05 and point 10:05, it returns true with the end's LabelShared.
        /// </summary>
        private bool IsOuterAlarmPoint(List<AlarmRange> alarmRanges, DateTime pointTime, ref bool sharedPoint)
        {
            for (int i = 0; i < alarmRanges.Count; i++)
            {
                if (alarmRanges[i].StartPoint.X.HasValue)
                {
                    if (alarmRanges[i].StartPoint.X.Value == pointTime)
                    {
                        sharedPoint = alarmRanges[i].StartPoint.LabelShared;
                        return true;
                    }
                }
                if (alarmRanges[i].EndPoint.X.HasValue)
                {
                    if (alarmRanges[i].EndPoint.X.Value == pointTime)
                    {
                        sharedPoint = alarmRanges[i].EndPoint.LabelShared;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Treats each range as half-open [start, end): a range with no end is open-ended, and a
        /// range with no start never matches. For example, with range 10:00–10:05, a point at 10:00
        /// counts as an alarm but 10:05 does not.
        /// </summary>
        private bool IsAlarm(List<AlarmRange> alarmRanges, DateTime pointTime)
        {
            for (int i = 0; i < alarmRanges.Count; i++)
            {
                if (alarmRanges[i].StartPoint.X.HasValue)
                {
                    if (alarmRanges[i].StartPoint.X.Value <= pointTime)
                    {
                        if (!alarmRanges[i].EndPoint.X.HasValue)
                            return true;
                        if (alarmRanges[i].EndPoint.X.Value > pointTime)
                            return true;
                    }
                }
            }
            return false;
        }

        #region
        private bool IsPointInsideCanvas(Point p, IRenderSurface surf)
        {
            // The comparisons are strict, so a hit exactly on an edge (X or Y of 0, or the full
            // width or height) counts as outside.
            return p.X > 0 && p.X < surf.ActualWidth && p.Y > 0 && p.Y < surf.ActualHeight;
        }
        #endregion

        #region OnModifierMouseMove
        public override void OnModifierMouseMove(ModifierMouseArgs e)
        {
            base.OnModifierMouseMove(e);
            IRenderableSeries rSerie;
            IRenderableSeries rSerieMin = null;
            IRenderableSeries rSerieMax = null;
            bool isAvgMinMax = false;

            // Any other count, zero included, takes the else branch. With no main-typed
            // ChanByChanFastLineRenderableSeries only the line is drawn, and a missing min or max
            // series only leaves that line out of the tooltip.
            if (this.ParentSurface.RenderableSeries.Count == 1)
            {
                rSerie = this.ParentSurface.RenderableSeries[0];
            }
            else
            {
                isAvgMinMax = true;
                rSerie = this.ParentSurface.RenderableSeries.FirstOrDefault(l => (l is ChanByChanFastLineRenderableSeries) && ((l as ChanByChanFastLineRenderableSeries).ChanByChanFastLineType == ChanByChanFastLineTypeEnum.main));

                rSerieMin = this.ParentSurface.RenderableSeries.FirstOrDefault(l => (l is ChanByChanFastLineRenderableSeries) && ((l as ChanByChanFastLineRenderableSeries).ChanByChanFastLineType == ChanByChanFastLineTypeEnum.min));

                rSerieMax = this.ParentSurface.RenderableSeries.FirstOrDefault(l => (l is ChanByChanFastLineRenderableSeries) && ((l as ChanByChanFastLineRenderableSeries).ChanByChanFastLineType == ChanByChanFastLineTypeEnum.max));

            }

            Point pt = GetPointRelativeTo(e.MousePoint, this.ModifierSurface);

            _line.Y1 = 0;
            // The line spans the full modifier surface height at the mouse X.
            _line.Y2 = this.ModifierSurface.ActualHeight;
            _line.X1 = pt.X;
            _line.X2 = pt.X;

            // Clear removes the previous line, dot and tooltip. The line is added back before any
            // early return, so it shows even when no dot or tooltip follows.
            ModifierSurface.Clear();
            ModifierSurface.Children.Add(_line);

            // Hit-tests the main series at the mouse X. If the resulting point lies outside the
            // render surface, only the line is drawn.
            if (rSerie == null) return;
            HitTestInfo hitTestResult = rSerie.VerticalSliceHitTest(pt);
            if (IsPointInsideCanvas(hitTestResult.HitTestPoint, this.ParentSurface.RenderSurface) == false) return;
            Ellipse point = new Ellipse()
            {
                Width = 6,
                Height = 6,
                Fill = this._line.Stroke,
                IsHitTestVisible = false
            };
            // Shifting by half the 6-pixel size centres the dot on the hit point.
            Canvas.SetLeft(point, hitTestResult.HitTestPoint.X - 3);
            Canvas.SetTop(point, hitTestResult.HitTestPoint.Y - 3);
            ModifierSurface.Children.Add(point);

            // Only DateTime X values get a tooltip, because the alarm lookups compare times.
            if (!(hitTestResult.XValue is DateTime))
            {
                return;
            }

            DateTime timeValue = (DateTime)hitTestResult.XValue;
            string text = Melvitia.Turtle.ControlLibrary.Resources.StrLocal.FixCtrlLibValueAlarmNone;
            bool isAlarm = false;

            if (hitTestResult.XValue != null)
            {
                var paletteProvider = rSerie.PaletteProvider;
                string unit = "";
                byte? dicimals = null;

                // Unit and decimals come only from ChanByChanFastLineRenderableSeries; other
                // series show the raw axis text with an empty unit.
                if (rSerie is ChanByChanFastLineRenderableSeries)
                {
                    unit = (rSerie as ChanByChanFastLineRenderableSeries).Unit;
                    dicimals = (rSerie as ChanByChanFastLineRenderableSeries).QuantityDecs;
                }

                text = SetTextWithValues(pt, paletteProvider, hitTestResult, timeValue, unit, dicimals, isAvgMinMax, rSerieMin, rSerieMax, ref isAlarm);
            }

            // The tooltip shows the value text, then the X value as formatted by the X axis. It is
            // lime green unless the point lies inside an alarm.
            Border b = new Border()
            {
                IsHitTestVisible = false,
                BorderBrush = LineBrush,
                BorderThickness = new Thickness(1),
                Background = Brushes.LimeGreen,
                CornerRadius = new CornerRadius(2, 2, 2, 2),
                Child = new TextBlock()
                {
                    Text = text + System.Environment.NewLine + this.XAxis.FormatText(hitTestResult.XValue),
                    FontSize = 11,
                    Margin = new Thickness(3),
                    Foreground = this.TextForeground
                }
            };
            if (isAlarm)
            {
                b.Background = new SolidColorBrush(System.Windows.Media.Colors.Red);
            }
            SetHorizontalPosition(b, ParentSurface.RenderSurface.ActualWidth, hitTestResult.HitTestPoint.X);
            SetVerticalPosition(b, ParentSurface.RenderSurface.ActualHeight, hitTestResult.HitTestPoint.Y, isAvgMinMax);
            ModifierSurface.Children.Add(b);
        }
        /// <summary>
        /// Picks the text by palette provider. With none, it gives the plain values. With an
        /// AlarmPaletteProvider, it gives alarm labels or values and sets isAlarm. Any other
        /// provider leaves the text empty and isAlarm false.
        /// </summary>
        private string SetTextWithValues(Point pt, IPaletteProvider pp, HitTestInfo hitTestResult, DateTime timeValue, string unit, byte? quantityDecs,
            bool isAvgMinMax, IRenderableSeries minSerie, IRenderableSeries maxSerie, ref bool isAlarm)
        {
            string str = "";
            bool sharedPoint = false;

            // If decimals are given and the axis text parses as a double in the current culture,
            // the number is formatted again with the format string that GetDecimalsAsString
            // builds. Otherwise the axis text is returned unchanged.
            Func<string, byte?, string> getValue = (_pointValue, _quantityDecs) =>
            {
                if (!_quantityDecs.HasValue)
                {
                    return _pointValue;
                }
                if (double.TryParse(_pointValue, out double v))
                {
                    return v.ToString(EvdaVan.ConvertUtils.Numerics.GetDecimalsAsString(_quantityDecs.Value));
                }
                else
                {
                    return _pointValue;
                }
            };

            Func<Point, HitTestInfo, string, byte?, bool, IRenderableSeries, IRenderableSeries, string> getValueDefault;
            // In average/min/max mode, the min and max values come from separate vertical-slice
            // hit tests on their own series at the same mouse point. Each value goes on its own
            // line with the unit, so the tooltip has three lines.
            getValueDefault = (_pt, _hitTestResult, _unit, _quantityDecs, _isAvgMinMax, _minSerie, _maxSerie) =>
            {
                string valueDefault = "";

                if (isAvgMinMax)
                {
                    valueDefault = string.Format("{0}: {1} {2}", Melvitia.Turtle.ControlLibrary.Resources.StrLocal.Avg, getValue(this.YAxis.FormatText(hitTestResult.YValue), _quantityDecs), _unit);

                    if (minSerie != null)
                    {
                        HitTestInfo minHitTestResult = minSerie.VerticalSliceHitTest(_pt);
                        valueDefault += System.Environment.NewLine;
                        valueDefault +=
                            string.Format("{0}: {1} {2}", Melvitia.Turtle.ControlLibrary.Resources.StrLocal.Min, getValue(this.YAxis.FormatText(minHitTestResult.YValue), _quantityDecs), _unit);
                    }

                    if (maxSerie != null)
                    {
                        HitTestInfo maxHitTestResult = maxSerie.VerticalSliceHitTest(_pt);
                        valueDefault += System.Environment.NewLine;
                        valueDefault +=
                            string.Format("{0}: {1} {2}", Melvitia.Turtle.ControlLibrary.Resources.StrLocal.Max, getValue(this.YAxis.FormatText(maxHitTestResult.YValue), _quantityDecs), _unit);
                    }
                }
                else
                {
                    valueDefault = string.Format("{0} {1}", getValue(this.YAxis.FormatText(hitTestResult.YValue), _quantityDecs), _unit);
                }
                return valueDefault;
            };

            if (pp == null)
            {
                str = getValueDefault(pt, hitTestResult, unit, quantityDecs, isAvgMinMax, minSerie, maxSerie);
            }
            else
            {
                if (pp is AlarmPaletteProvider)
                {
                    // A hit exactly at a range start counts as both outer and alarm, so it shows
                    // the start label. A hit exactly at a range end is outer but not an alarm,
                    // because ranges are half-open, so it shows the end label. Values follow the
                    // label only when LabelShared is set. Points inside a range show values on a
                    // red background.
                    bool outer = IsOuterAlarmPoint((pp as AlarmPaletteProvider).AlarmRanges, timeValue, ref sharedPoint);
                    isAlarm = IsAlarm((pp as AlarmPaletteProvider).AlarmRanges, timeValue);

                    if (outer)
                    {
                        if (isAlarm)
                        {
                            str = Melvitia.Turtle.ControlLibrary.Resources.StrLocal.FixCtrlLibValueAlarmStart;
                        }
                        else
                        {
                            str = Melvitia.Turtle.ControlLibrary.Resources.StrLocal.FixCtrlLibValueAlarmEnd;
                        }
                        if (sharedPoint)
                        {
                            str += System.Environment.NewLine + getValueDefault(pt, hitTestResult, unit, quantityDecs, isAvgMinMax, minSerie, maxSerie);
                        }
                    }
                    else
                    {
                        str = getValueDefault(pt, hitTestResult, unit, quantityDecs, isAvgMinMax, minSerie, maxSerie);
                    }
                }

            }
            return str;

        }
        #endregion

        #region SetVerticalPosition
        /// <summary>
        /// Assumes a tooltip height of 30, or 50 for the three-line text. Example: renderHeight
        /// 400, pointY 380, height 30 gives 370 &lt; 380, so the tooltip is pinned to the bottom.
        /// With pointY 20 it is pinned to the top; with pointY 200 its top is set to 185.
        /// </summary>
        private void SetVerticalPosition(Border b, double renderHeight, double pointY, bool isAvgMinMax)
        {
            double height = 30;
            if (isAvgMinMax)
            {
                height = 50;
            }
            if (renderHeight - (height) < pointY)
            {
                Canvas.SetBottom(b, 0);
            }
            else if (pointY < (height))
            {
                Canvas.SetTop(b, 0);
            }
            else
            {
                Canvas.SetTop(b, pointY - ((height) / 2));
            }
        }
        #endregion

        #region SetHorizontalPosition
        private void SetHorizontalPosition(Border b, double renderWidth, double pointX)
        {
            // Assumes a tooltip about 160 pixels wide. Example: width 800, x 700 gives 640 < 700,
            // so Right = 800 - 700 + 5 = 105, which keeps the tooltip's right edge 5 pixels left
            // of the point. Otherwise its left edge sits 5 pixels to the right.
            if (renderWidth - 160 < pointX)
            {
                Canvas.SetRight(b, renderWidth - pointX + 5);
            }
            else
            {
                Canvas.SetLeft(b, pointX + 5);
            }
        }

        #endregion

        #region OnMasterMouseLeave
        public override void OnMasterMouseLeave(ModifierMouseArgs e)
        {
            base.OnMasterMouseLeave(e);
            // Removes the line, dot and tooltip when the mouse leaves the master surface.
            this.ModifierSurface.Clear();
        }
        #endregion

        #region OnParentSurfaceRendered
        public override void OnParentSurfaceRendered(SciChartRenderedMessage e)
        {
            base.OnParentSurfaceRendered(e);
        }
        #endregion
    }
}
