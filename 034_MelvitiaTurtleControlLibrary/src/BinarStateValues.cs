/*
 * Pairs two settable strings, one for the true value and one for the false.
 */
namespace Melvitia.Turtle.ControlLibrary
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
