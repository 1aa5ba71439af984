/*
 * One end of an alarm period on a chart, holding an optional time and value plus flags for whether
 * it was drawn and whether its label is shared.
 */
using System;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class AlarmPoint
    {
        public DateTime? X { get; set; }
        public double? Y { get; set; }
        public bool WasDrawn { get; set; }
        public bool LabelShared { get; set; }
        /// <summary>
        /// Je bod nějak vyplněn
        /// </summary>
        public bool IsUsed { get => (WasDrawn == true || (Y.HasValue == true && double.IsNaN(Y.Value) == true)); }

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

        /// <summary>
        /// Y is formatted with N2, so 3.14159 prints as 3.14; a null X or Y prints as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, {1:N2}, {2}", X, Y, WasDrawn);
        }
    }
}
