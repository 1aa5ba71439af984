/*
 * Converts an int bound value into WPF visibility: zero collapses the element, and any other
 * number, including a negative one, shows it. Conversion back is refused with Binding.DoNothing.
 */
namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class ApproximateRemainingRecordTimeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((int)value == 0)
            {
                return Visibility.Collapsed;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
