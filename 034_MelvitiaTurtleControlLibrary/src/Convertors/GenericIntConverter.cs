/*
 * Returns TrueValue when the bound integer equals the converter parameter, and FalseValue
 * otherwise; both default to null. Binding is one-way, since ConvertBack does nothing. The value
 * and the parameter may each be byte, uint or int, and the parameter may also be a numeric string
 * as written in XAML. Any other type throws FormatException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class GenericIntConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int intValue;

            // The is checks match the exact boxed type, so long, short, double or enum values are
            // rejected rather than converted.
            if (value is Byte)
            {
                intValue = System.Convert.ToInt32((byte)value);
            }
            else if (value is UInt32)
            {
                // A uint above int.MaxValue, such as 3000000000, makes Convert.ToInt32 throw
                // OverflowException.
                intValue = System.Convert.ToInt32((uint)value);
            }
            else if (value is Int32)
            {
                intValue = (int)value;
            }
            else
            {
                throw new FormatException(String.Format("GenericIntConverter error. {0}",
                    "Cannot parse input value, because it is not in the INT, UINT or BYTE format."));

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
                // Parsed with the current culture and integer style, so "5" and " 5 " work, but
                // "5.0" throws.
                if (!int.TryParse(((string)parameter), out parVal))
                {
                    throw new FormatException(String.Format("GenericIntConverter error. {0}",
                        "Cannot parse parameter value, because it is not a number."));
                }
            }
            else
            {
                throw new FormatException(String.Format("GenericIntConverter error. {0}",
                    "Cannot parse parameter value, because it is not in the INT, UINT, BYTE or string format."));
            }

            // Example: value (byte)3 with parameter "3" gives 3 == 3, so TrueValue; value 4 gives
            // FalseValue.
            if (intValue != parVal)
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
