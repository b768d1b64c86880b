/*
 * Tests whether the first bound value is contained in each of the following bound lists, with
 * Invert flipping the answer. The reverse direction is unsupported.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class IsInEachListToBoolConverter : InvertibleValueConverterBase, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than two values returns false without applying Invert.
            if (values.Length <= 1)
            {
                return false;
            }

            values.CheckTypes(typeof(object), typeof(IEnumerable));

            // Later entries that are null or not enumerable are dropped. A null second entry also
            // passes the type check, so [x, null] gives true because All over no lists succeeds.
            return values.Skip(1)
                         .OfType<IEnumerable>()
                         .All(list => list.Cast<object>().Contains(values[0])) ^ Invert;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
