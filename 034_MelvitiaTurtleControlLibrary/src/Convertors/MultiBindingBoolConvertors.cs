/*
 * Provides WPF multi-binding converters that fold several bound values into one bool or
 * Visibility: AND, OR, a three-input x1 AND (x2 OR x3) rule, and a scroll-position test. The logic
 * converters return DependencyProperty.UnsetValue while any input is still unset, which lets the
 * binding use its fallback. Each input is converted with System.Convert.ToBoolean. None of them
 * converts back: every ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Melvitia.Turtle.ControlLibrary.Convertors
{
    public class AndBoolToVisibilityBindingConverter : IMultiValueConverter
    {
        /// <summary>
        /// This Visibility is returned when all inputs are true. An unset property keeps the enum
        /// default, Visible, so set both TrueValue and FalseValue to get hiding behaviour.
        /// </summary>
        public Visibility TrueValue { get; set; }

        public Visibility FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = true;

            // Checked first because Convert.ToBoolean cannot handle the UnsetValue sentinel and
            // would throw, while returning the sentinel lets the binding show its FallbackValue.
            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            // All the work sits in the for header: each pass ANDs the next input into result, and
            // the condition stops at the first false. For example, [true, false, true] stops after
            // the second item and gives FalseValue. Null counts as false, nonzero numbers as true,
            // and any text other than "True" or "False" throws. With no inputs, result stays true.
            for (var i = 0; i < values.Count() && result; result &= System.Convert.ToBoolean(values[i]), i++)
            {
                // Nothing to do here.
            }

            return result ? TrueValue : FalseValue;
        }

        // Unsafe visibility backward conversion.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class OrBoolToVisibilityBindingConverter : IMultiValueConverter
    {
        public Visibility TrueValue { get; set; }

        public Visibility FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;

            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            // This mirrors the AND loop but stops at the first true input; an empty list leaves
            // result false and yields FalseValue.
            for (var i = 0; i < values.Count() && !result; result |= System.Convert.ToBoolean(values[i]), i++)
            {
                // Nothing to do here.
            }

            return result ? TrueValue : FalseValue;
        }

        // Unsafe visibility backward conversion.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class OrBoolBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;

            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            // This is the same OR fold, except that the bool itself is returned rather than a
            // Visibility.
            for (var i = 0; i < values.Count() && !result; result |= System.Convert.ToBoolean(values[i]), i++)
            {
                // Nothing to do here.
            }

            return result;
        }

        // Nonsense method.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class AndBoolBindingConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = true;

            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            for (var i = 0; i < values.Count() && result; result &= System.Convert.ToBoolean(values[i]), i++)
            {
                // Nothing to do here.
            }

            return result;
        }

        // Nonsense method.
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class Specialx1azx2ox3zToVisibilityBindingConverter : IMultiValueConverter
    {
        public Visibility TrueValue { get; set; }

        public Visibility FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The count is checked before the unset test, so a binding with the wrong number of
            // inputs throws even while its sources are unset.
            if (values.Count() != 3)
                throw new ArgumentException("Must have 3 params.");

            if (values.Any(v => v == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            // Example: [true, false, true] gives true && (false || true), so TrueValue; a false
            // first input gives FalseValue whatever the other two are.
            return System.Convert.ToBoolean(values[0]) && (System.Convert.ToBoolean(values[1]) || System.Convert.ToBoolean(values[2])) ? TrueValue : FalseValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class ScrollbarOnFarRightConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null)
                return false;

            // Inputs are read by position as offset, viewport size and maximum. Fewer than three
            // items throws IndexOutOfRangeException, while null items just give false.
            if (values[0] == null || values[1] == null || values[2] == null)
                return false;

            // Boxed double.Equals treats NaN as equal to NaN, so an undetermined layout value also
            // gives false.
            if (values[0].Equals(double.NaN) || values[1].Equals(double.NaN) || values[2].Equals(double.NaN))
                return false;

            double valueOffset = 0;
            double valueViewport = 0;
            double valueMaximum = 0;
            // A failed parse leaves the value at 0; ToString and TryParse both use the current
            // culture, so the decimal separator survives the round trip.
            double.TryParse(values[0].ToString(), out valueOffset);
            double.TryParse(values[1].ToString(), out valueViewport);
            double.TryParse(values[2].ToString(), out valueMaximum);

            // Sums that differ only past the second decimal count as equal. Offset 80.004 plus
            // viewport 20 against maximum 100 gives 100 < 100, which is false, while offset 70
            // gives true. The result is true only while content extends beyond the visible end.
            return Math.Round(valueOffset + valueViewport, 2) < Math.Round(valueMaximum, 2);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
