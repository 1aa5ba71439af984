using System;
using System.Globalization;
using System.Windows.Data;
using Abt.Controls.SciChart.Visuals.Axes;
using Melvitia.Turtle.ControlLibrary.Constants;
using EvdaVan.ConvertUtils;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public partial class GraphLegendDataConverter : IValueConverter
    {
    }

    public class GraphRolloverLabelValueConverter : IMultiValueConverter
    {
        // ### METHODS ###

        // public methods
        #region METHODS
        // values[0] - actual data point value (IComparable)
        // values[1] - axis (IAxis)
        // values[2] - decimals (byte); optional

        // Returns the axis formatted value, rounded to the given decimals when it is a number.
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 2)
                return StrConst.FixGraphRollErrInvalidParamsCount;

            if (!(values[0] is IComparable xValue))
                return StrConst.FixGraphRollErrInvalidTypeIComparable;

            if (!(values[1] is IAxis axis))
                return StrConst.FixGraphRollErrInvalidTypeIAxis;

            if (values.Length <= 2 || !(values[2] is byte decimals))
                return axis.FormatText(xValue);

            var text = axis.FormatText(xValue);

            if (double.TryParse(text, out var conv))
                return conv.ToString(Numerics.GetDecimalsAsString(decimals));
            else
                return text;
        }
        
        // Unsafe backward conversion.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null; // No ConvertBack.
        }
        #endregion
    }
}
