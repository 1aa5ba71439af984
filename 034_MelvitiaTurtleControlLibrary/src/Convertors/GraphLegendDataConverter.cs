using System;
using System.Globalization;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    // The other half of GraphLegendDataConverter (OtherConvertors.cs): the legend data is handed on as it is.
    public partial class GraphLegendDataConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
