/*
 * Maps a bool to one of two localized texts. Going back, only the exact localized "false" text
 * becomes false; any other string becomes true.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Melvitia.Turtle.ControlLibrary.Resources;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class SwitchBoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value makes this cast throw.
            if ((bool) value)
            {
                return Resources.StrLocal.FixCtrlLibSwitchBoolToStringTrue;
            }
            else
            {
                return Resources.StrLocal.FixCtrlLibSwitchBoolToStringFalse;
            }
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null string does not equal the false text, so it also returns true.
            if ((string) value == Resources.StrLocal.FixCtrlLibSwitchBoolToStringFalse)
                return false;
            else
                return true;
        }
    }
}
