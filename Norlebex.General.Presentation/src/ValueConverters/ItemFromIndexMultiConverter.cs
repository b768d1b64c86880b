/*
 * Picks the item at a bound position from a bound sequence by walking it, numbering the first item
 * StartIndex. The single-value form asks for the item numbered StartIndex, which is the first one.
 * Conversion back is unsupported in both forms.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class ItemFromIndexMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter, IValueConverter
    {
        public int StartIndex { get; set; }

        public ItemFromIndexMultiConverter()
        {
            StartIndex = 0;
        }

        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            values.CheckCount(2, ParamCountEnum.Exact);

            // The null result also covers a non-enumerable first value. The second value must be a
            // boxed int, or the cast below throws.
            if (values.HasNullOrUnsetValue() || !(values[0] is IEnumerable))
            {
                return null;
            }

            var list = (IEnumerable)values[0];
            var index = (int)values[1];

            // With StartIndex 1 and index 2, the second item is returned. An index below
            // StartIndex or past the end yields null.
            int i = StartIndex;
            foreach (var item in list)
            {
                if (i == index)
                {
                    return item;
                }
                i++;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var values = new[] { value, StartIndex };
            return Convert(values, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
