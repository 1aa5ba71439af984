using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Melvitia.Turtle.Main.Converters
{
	/// <summary>
	/// Binds the negation of a bool; usable as a markup extension ({converters:BooleanInvertConverter}).
	/// </summary>
	public class BooleanInvertConverter : MarkupExtension, IValueConverter
	{
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return this;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool ? !(bool)value : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool ? !(bool)value : value;
		}
	}
}
