/*
 * Converts a bound value to Visibility for the clear-counter control. It returns Visible when the
 * value is a ClearCounterDelegate, and Collapsed for null or any other type, such as the null that
 * CounterChannelViewModel returns for a root that is not an RSLoggerMenuMainVM. ConvertBack
 * returns Binding.DoNothing, so the binding never writes a value back.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Melvitia.GUICompoment.MVVMCommon;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger;
using Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels;

namespace Melvitia.Configuration.ConfigurationGUI.ViewModels.RSLogger.ChannelViewModels
{
    public class ClearCounterVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value is ClearCounterDelegate ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
