/*
 * Returns TrueValue when the bound value, taken as an int, is strictly greater than the converter
 * parameter, and FalseValue otherwise. Binding is one-way. The parameter may be byte, uint, int or
 * a numeric string; any other type throws FormatException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class GenericIntGreaterConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int intValue;

            if (value is Byte)
            {
                intValue = System.Convert.ToInt32((byte)value);
            }
            else if (value is UInt32)
            {
                intValue = System.Convert.ToInt32((uint)value);
            }
            else
            {
                try
                {
                    // Any other value goes through Convert.ToInt32. Doubles round to the nearest
                    // integer with ties to even, so 2.5 becomes 2 and 3.5 becomes 4. Numeric
                    // strings are parsed, and null becomes 0.
                    intValue = System.Convert.ToInt32(value);
                }
                catch
                {
                    // NaN makes Convert.ToInt32 throw, and is mapped to 0 here. Every other
                    // conversion failure, including overflow or a non-numeric string, ends as
                    // FormatException.
                    if (value is double && double.IsNaN((double)value))
                    {
                        intValue = 0;
                    }
                    else
                    {
                        throw new FormatException(String.Format("GenericIntGreaterConverter error. {0}",
    "Cannot parse input value, because it is not in the INT, UINT or BYTE format."));
                    }
                }
            }

            int parVal;
            if (parameter is Byte)
            {
                parVal = System.Convert.ToInt32((byte)parameter);
            }
            else if (parameter is UInt32)
            {
                parVal = System.Convert.ToInt32((uint)parameter);
            }
            else if (parameter is Int32)
            {
                parVal = (int)parameter;
            }
            else if (parameter is String)
            {
                if (!int.TryParse(((string)parameter), out parVal))
                {
                    throw new FormatException(String.Format("GenericIntGreaterConverter error. {0}",
                        "Cannot parse parameter value, because it is not a number."));
                }
            }
            else
            {
                throw new FormatException(String.Format("GenericIntGreaterConverter error. {0}",
                    "Cannot parse parameter value, because it is not in the INT, UINT, BYTE or string format."));
            }

            // Equality counts as not greater. Example: value 5.6 rounds to 6, and with parameter
            // "5" that gives TrueValue. Value 5 with parameter "5" gives FalseValue, and NaN with
            // parameter 0 gives FalseValue.
            if (intValue <= parVal)
            {
                return FalseValue;
            }
            return TrueValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
