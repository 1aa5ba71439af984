/*
 * Links a group of radio buttons to one property. Convert checks a button when the bound value
 * equals its ConverterParameter. ConvertBack writes the parameter back only when a button becomes
 * checked and ignores unchecks, so the button being deselected does not overwrite the value.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public class InputTypeRadioButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must not be null, because Equals is called on it.
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.Equals(true))
            {
                return parameter;
            }
            else
            {
                return Binding.DoNothing;
            }
        }
    }
}
