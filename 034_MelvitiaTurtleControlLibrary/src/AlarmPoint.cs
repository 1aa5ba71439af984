/*
 * Holds one end of an alarm period: an optional time X, an optional value Y, and flags telling
 * whether it was drawn and whether its label also shows the value.
 */
using System;

namespace Melvitia.Turtle.ControlLibrary
{
    public class AlarmPoint
    {
        public DateTime? X { get; set; }
        public double? Y { get; set; }
        public bool WasDrawn { get; set; }

        public bool LabelShared { get; set; }

        /// <summary>
        /// True when drawn. Otherwise it is false for a null Y and true only for a NaN Y, so an
        /// undrawn point with Y = 3.2 gives false.
        /// </summary>
        public bool IsUsed
        {
            get
            {
                if (WasDrawn != false || Y == null)
                    return WasDrawn;
                else
                    return Double.IsNaN(Convert.ToDouble(Y.Value));
            }
        }
        public AlarmPoint()
        {
            X = null;
            Y = null;
            WasDrawn = false;
            LabelShared = false;
        }
        public AlarmPoint(DateTime t)
        {
            X = t;
            Y = null;
            WasDrawn = false;
            LabelShared = false;
        }
        public override string ToString()
        {
            return string.Format("{0}, {1:N2}, {2}", X, Y, WasDrawn);
        }
    }
}
