/*
 * Binds an enum to a bool such as IsChecked. The converter parameter names one enum member;
 * Convert reports whether the bound value is that member, and ConvertBack returns that member when
 * checked.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class EnumAsStringBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // enum value mit parameter string vergleichen
            string enumString = parameter as string;
            if (enumString == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // A value not defined in its enum gives UnsetValue. A null value throws at GetType,
            // and a parameter that names no member makes Enum.Parse throw.
            if (!Enum.IsDefined(value.GetType(), value))
            {
                return DependencyProperty.UnsetValue;
            }

            return Enum.Parse(value.GetType(), enumString).Equals(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string enumString = parameter as string;
            var isChecked = (bool)value;

            // When unchecked, the source is left as it is.
            if (!isChecked)
            {
                return Binding.DoNothing;
            }

            object retValue;
            // Without a parameter, returns the enum's zero value, because
            // Enum.Parse accepts the numeric string "0" even when no member has that value. A
            // targetType that is not an enum ends up as UnsetValue.
            if (enumString == null || !isChecked)
            {
                try
                {
                    retValue = Enum.Parse(targetType, "0");
                }
                catch (Exception)
                {
                    retValue = DependencyProperty.UnsetValue;
                }
            }
            else
            {
                return Enum.Parse(targetType, enumString);
            }

            return retValue;
        }
    }
}
