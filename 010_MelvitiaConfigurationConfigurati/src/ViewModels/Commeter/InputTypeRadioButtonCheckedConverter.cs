/*
 * Maps an enum-valued binding onto a group of radio buttons, each carrying its own value as the
 * converter parameter.
 */
using System;
using System.Windows.Data;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.Commeter
{
    /// <summary>
    /// Class represents converter from current InputType to Radio button state
    /// </summary>
    public class InputTypeRadioButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Gives true when the bound value equals this button's parameter; for example, a value
            // of pressureOrTemperature checks only the button whose parameter is
            // pressureOrTemperature.
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a button becoming checked writes its parameter back. An unchecked button
            // returns Binding.DoNothing, so it does not overwrite the value just set by the newly
            // checked one.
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
