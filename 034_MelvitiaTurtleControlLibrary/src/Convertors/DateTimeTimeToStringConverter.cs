/*
 * Shows a DateTime with the "T" long-time pattern and parses the text back.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class DateTimeTimeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime dtValue = (DateTime)value;
            // "T" is formatted with the thread's current culture, not the culture argument; a
            // non-DateTime value throws InvalidCastException.
            return dtValue.ToString("T");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime result;
            // Parsing also uses the current culture. Text that fails to parse throws instead of
            // returning an error value.
            if (DateTime.TryParse((string)value, out result))
            {
                return result;
            }
            throw new ArgumentException("Invalid date time value.");
        }
    }
}
