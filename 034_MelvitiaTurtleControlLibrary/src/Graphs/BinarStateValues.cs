/*
 * Holds the two labels, one for true and one for false, that a single two-state channel shows on a
 * chart axis.
 */
namespace Melvitia.Turtle.ControlLibrary.Graphs
{
    public class BinarStateValues
    {
        public string TrueValue { get; set; }
        public string FalseValue { get; set; }

        public BinarStateValues(string trueValue, string falseValue)
        {
            TrueValue = trueValue;
            FalseValue = falseValue;
        }
    }
}
