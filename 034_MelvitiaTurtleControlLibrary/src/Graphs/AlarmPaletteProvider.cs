/*
 * Colours chart points red when their X time falls inside one of the listed alarm ranges, and
 * otherwise returns null for the point's colour. SciChart calls GetColor or OverrideColor for each
 * point, and both pass the X value on to ComputeColor.
 */
using Abt.Controls.SciChart.Visuals.RenderableSeries;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class AlarmPaletteProvider : PaletteProviderBase
    {
        DateTime startTime;

        public List<AlarmRange> AlarmRanges { get; set; }

        public bool LastValueInAlarm { get; set; }

        Color? ComputeColor(double xValue, Color? defaultColor)
        {
            // X is read as DateTime ticks and rounded down to a whole millisecond (10,000 ticks), so
            // 12,345 becomes 10,000.
            DateTime valueTime = new DateTime((long)xValue);
            int milisec = (int)(valueTime.Ticks % TimeSpan.TicksPerMillisecond);
            DateTime myWindow = new DateTime(valueTime.Ticks - milisec);

            for (int i = 0; i < AlarmRanges.Count; i++)
            {
                // The start is exclusive and the end inclusive. An end with no time leaves the
                // range open, and a start with no time never matches because a lifted comparison
                // with null is false.
                if (myWindow > AlarmRanges[i].StartPoint.X && (AlarmRanges[i].EndPoint.X == null || myWindow <= AlarmRanges[i].EndPoint.X))
                {
                    return Colors.Red;
                }
            }
            return null;
        }
        #region PaletteProvider members

        public override Color? OverrideColor(IRenderableSeries series, double xValue, double openValue, double highValue, double lowValue, double closeValue)
        {
            Color? baseVal = base.OverrideColor(series, xValue, openValue, highValue, lowValue, closeValue);
            return ComputeColor(xValue, baseVal);
        }

        public override Color? GetColor(IRenderableSeries series, double xValue, double yValue)
        {
            Color? baseVal = base.GetColor(series, xValue, yValue);
            return ComputeColor(xValue, baseVal);
        }
        #endregion


        public AlarmPaletteProvider(bool displayMode)
        {
            if (displayMode)
                startTime = DateTime.Now;
            else
                startTime = new DateTime(2015, 01, 01);

            AlarmRanges = new List<AlarmRange>();
            LastValueInAlarm = false;
        }

        public void ClearAlarmRangesToLimit()
        {
            // Drops the ten oldest entries while more than twenty remain: 25 becomes 15, and 31
            // becomes 21 and then 11.
            while (this.AlarmRanges.Count > 20)
            {
                this.AlarmRanges.RemoveRange(0, 10);
            }
        }
    }
}
