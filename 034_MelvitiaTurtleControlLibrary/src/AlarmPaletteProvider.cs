/*
 * Colours chart points red when their time falls inside an alarm period. GetColor and
 * OverrideColor both pass the point's X value, read as DateTime ticks, to ComputeColor.
 * ComputeColor tests it against AlarmRanges and otherwise returns null, so the series keeps its
 * own colour.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Abt.Controls.SciChart;
using Abt.Controls.SciChart.Visuals.RenderableSeries;

namespace Melvitia.Turtle.ControlLibrary
{
    public class AlarmPaletteProvider : PaletteProviderBase
    {
        public List<AlarmRange> AlarmRanges { get; set; }
        DateTime startTime;
        public bool LastValueInAlarm { get; set; }

        private Color? ComputeColor(double xValue, Color? defaultColor)
        {
            // Ticks are cut down to a whole millisecond (10000 ticks), so 12345678 becomes 12340000
            // before comparing.
            var dt = new DateTime((long)xValue);
            var ms = (int)(dt.Ticks % TimeSpan.TicksPerMillisecond);
            var rowdt = new DateTime(dt.Ticks - ms);

            for (int i = 0; i < AlarmRanges.Count; i++)
            {
                // A range matches when the time is after its start and up to its end inclusive, or
                // when the end is still open. A null start never matches, since a lifted
                // comparison with null is false.
                if ((rowdt > AlarmRanges[i].StartPoint.X)
                    && ((AlarmRanges[i].EndPoint.X == null) || (rowdt <= AlarmRanges[i].EndPoint.X)))
                    return System.Windows.Media.Colors.Red;
            }
            return null;
        }

        public override Color? OverrideColor(
            IRenderableSeries series,
            double xValue, double openValue, double highValue, double lowValue, double closeValue)
        {
            var res = base.OverrideColor(series, xValue, openValue, highValue, lowValue, closeValue);
            return ComputeColor(xValue, res);
        }

        public override Color? GetColor(IRenderableSeries series, double xValue, double yValue)
        {
            var res = base.GetColor(series, xValue, yValue);
            return ComputeColor(xValue, res);
        }

        public AlarmPaletteProvider(bool displayMode)
        {
            if (displayMode)
                startTime = DateTime.Now;
            else
                startTime = new DateTime(2015, 1, 1);

            AlarmRanges = new List<AlarmRange>();
            LastValueInAlarm = false;
        }
        public void ClearAlarmRangesToLimit()
        {
            // Drops the oldest ten ranges at a time until at most 20 remain, so 31 ranges become
            // 21 and then 11.
            while (AlarmRanges.Count > 20)
                AlarmRanges.RemoveRange(0, 10);
        }
    }
}
