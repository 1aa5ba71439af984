/*
 * Labels a numeric axis on which each two-state channel takes two integer levels: 2n for false and
 * 2n+1 for true, where n indexes BinarStates in the order the entries were added.
 */
using Abt.Controls.SciChart.Visuals.Axes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class BinarLabelProvider : NumericLabelProvider
    {
        private List<BinarStateValues> binarStates;
        public List<BinarStateValues> BinarStates
        {
            get
            {
                return binarStates;
            }
            set
            {
                if (binarStates == value) return;
                binarStates = value;
            }
        }

        public BinarLabelProvider() : base()
        {
            binarStates = new List<BinarStateValues>();
        }

        public void AddBinarStates(string trueValue, string falseValue)
        {
            binarStates.Add(new BinarStateValues(trueValue, falseValue));
        }

        public override void Init(IAxis parentAxis)
        {
            base.Init(parentAxis);
        }

        public override void OnBeginAxisDraw()
        {
        }

        public override string FormatLabel(IComparable dataValue)
        {
            // Convert.ToInt32 rounds to the nearest integer; a value of 5 gives state 2 with an
            // odd remainder, so it shows the third entry's TrueValue.
            int value = Convert.ToInt32(dataValue);
            int state = (int)Math.Floor(value / 2.0);
            // When no entry matches or one of its labels is empty, the remainder of the value
            // divided by 2 is shown instead.
            if (state < 0 || state >= binarStates.Count)
            {
                return (value % 2).ToString();
            }

            if (binarStates[state].TrueValue == string.Empty || binarStates[state].FalseValue == string.Empty)
            {
                return (value % 2).ToString();
            }
            if ((value % 2) > 0)
            {
                return binarStates[state].TrueValue;
            }
            return binarStates[state].FalseValue;
        }

        public override string FormatCursorLabel(IComparable dataValue)
        {
            // Cursor labels show the raw value rather than the state text.
            return dataValue.ToString();
        }
    }
}
