/*
 * Returns TrueValue when the bound value, taken as an int, is strictly less than the converter
 * parameter, and FalseValue otherwise. ConvertBack does nothing. The parameter may be byte, uint,
 * int or a numeric string; any other type throws FormatException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class GenericIntLowerConverter : IValueConverter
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
                    // Other values go through Convert.ToInt32, which rounds doubles with ties to
                    // even, so 4.5 becomes 4 and 5.5 becomes 6. Numeric strings are parsed, and
                    // null becomes 0.
                    intValue = System.Convert.ToInt32(value);
                }
                catch
                {
                    // NaN throws in Convert.ToInt32 and is treated as 0. Other failures, such as
                    // overflow beyond the int range or non-numeric text, are rethrown as
                    // FormatException.
                    if (value is double && double.IsNaN((double)value))
                    {
                        intValue = 0;
                    }
                    else
                    {
                        throw new FormatException(String.Format("GenericIntLowerConverter error. {0}",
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
                    throw new FormatException(String.Format("GenericIntLowerConverter error. {0}",
                        "Cannot parse parameter value, because it is not a number."));
                }
            }
            else
            {
                throw new FormatException(String.Format("GenericIntLowerConverter error. {0}",
                    "Cannot parse parameter value, because it is not in the INT, UINT, BYTE or string format."));
            }

            // Equality counts as not lower. Example: value 4.5 rounds to 4, and with parameter 5
            // that gives TrueValue. Value 5.5 rounds to 6 and gives FalseValue. NaN with parameter
            // 1 gives TrueValue.
            if (intValue >= parVal)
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
