/*
 * Joins a string array into comma-separated text for display and splits edited text back into
 * trimmed parts. For example, ["a", "b"] shows as "a, b" and returns as the same array.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class StringArrayToStringConverter : InvertibleValueConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var values = value as string[];
            if (values != null)
            {
                return string.Join(", ", values);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An empty string comes back as a one-element array holding an empty string.
            return ((string)value).Split(',').Select(x => x.Trim()).ToArray();
        }
    }
}
