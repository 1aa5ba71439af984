/*
 * Returns EqualsValue when the bound value equals the converter parameter by Object.Equals, and
 * NotEqualsValue otherwise. Both default to null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class EnumEqualsConverter : IValueConverter
    {
        public object EqualsValue { get; set; }
        public object NotEqualsValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Object.Equals compares type as well as value, so the parameter must be the actual
            // enum value. A string parameter never equals an enum.
            if (!Object.Equals(value, parameter))
            {
                return NotEqualsValue;
            }
            return EqualsValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only true writes the parameter back; anything else leaves the source unchanged.
            if (!value.Equals(true))
            {
                return Binding.DoNothing;
            }
            return parameter;
        }
    }
}
