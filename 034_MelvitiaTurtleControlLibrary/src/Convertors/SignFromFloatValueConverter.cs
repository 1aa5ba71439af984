using System;
using System.Globalization;
using System.Windows.Data;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    /// <summary>
    /// The operator written before a coefficient in a formula: "+" for zero or a positive value, nothing for a
    /// negative one, whose own minus sign stands there.
    /// </summary>
    public class SignFromFloatValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, CultureInfo.InvariantCulture) < 0 ? string.Empty : "+";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
