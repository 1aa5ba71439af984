/*
 * Turns axis values that encode binary channel states into text. Each integer value picks a state
 * pair by value / 2 and that pair's true or false text by value % 2. It falls back to the plain
 * digit when no usable pair exists.
 */
using System;
using System.Collections.Generic;
using Abt.Controls.SciChart.Visuals.Axes;

namespace Melvitia.Turtle.ControlLibrary
{
    public class BinarLabelProvider : NumericLabelProvider
    {
        private List<BinarStateValues> binarStates;
        public List<BinarStateValues> BinarStates
        {
            get { return binarStates; }
            set
            {
                if (binarStates == value)
                    return;
                binarStates = value;
            }
        }

        public BinarLabelProvider()
        {
            binarStates = new List<BinarStateValues>();
        }

        public void AddBinarStates(string trueValue, string falseValue) {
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
            // Convert.ToInt32 rounds a double to the nearest integer, with ties going to even, so
            // 2.5 becomes 2 and 3.5 becomes 4.
            int val = System.Convert.ToInt32(dataValue);
            int id = val / 2;
            if ((val < 0) || (id >= binarStates.Count))//incorecta configurare: daca lungimea <= index
                return (val % 2).ToString();
            if (binarStates[id].TrueValue == "" || binarStates[id].FalseValue == "")
                return (val % 2).ToString();
            // Example: 5 gives id 2 and remainder 1, so the TrueValue of the third pair is shown;
            // 4 shows that pair's FalseValue.
            return (val % 2) > 0 ?
                binarStates[id].TrueValue :
                binarStates[id].FalseValue;
        }
        /// <summary>
        /// Cursor labels show the raw value, not the state text.
        /// </summary>
        public override string FormatCursorLabel(IComparable dataValue)
        {
            return dataValue.ToString();
        }
    }
}
