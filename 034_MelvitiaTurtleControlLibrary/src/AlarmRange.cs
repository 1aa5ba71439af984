/*
 * Holds an alarm span as two AlarmPoint objects: the start is built from the given time and the
 * end with the parameterless constructor.
 */
using System;

namespace Melvitia.Turtle.ControlLibrary
{
    public class AlarmRange
    {

        public AlarmPoint StartPoint { get; set; }
        public AlarmPoint EndPoint { get; set; }

        /// <summary>
        /// Both points must report used, and a null point throws here.
        /// </summary>
        public Boolean IsUsed => StartPoint.IsUsed && EndPoint.IsUsed;

        public AlarmRange(DateTime startPointTime)
        {
            StartPoint = new AlarmPoint(startPointTime);
            EndPoint = new AlarmPoint();
        }


        public override String ToString()
        {
            // Index {2} prints IsUsed first.
            return string.Format("IsUsed: {2}   Start point: {0} End point: {1}", StartPoint.ToString(), EndPoint.ToString(), IsUsed);
        }

    }
}
