/*
 * Pairs a start point set from a given time with an end point that starts empty. The range counts
 * as used only when both points are used.
 */
using Melvitia.Common.Helpers.Logger;
using System;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class AlarmRange
    {
        public AlarmPoint StartPoint { get; set; }
        public AlarmPoint EndPoint { get; set; }

        /// <summary>
        /// Each end counts as used when it was drawn or holds an explicit NaN value.
        /// </summary>
        public bool IsUsed { get => (StartPoint.IsUsed == true && EndPoint.IsUsed == true); }

        public AlarmRange(DateTime startPointTime)
        {
            this.StartPoint = new AlarmPoint(startPointTime);
            this.EndPoint = new AlarmPoint();
        }

        public override string ToString()
        {
            return string.Format("IsUsed: {2}   Start point: {0} End point: {1}", StartPoint.ToString(), EndPoint.ToString(), this.IsUsed);
        }
    }
}
