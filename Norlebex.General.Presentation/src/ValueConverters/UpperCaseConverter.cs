/*
 * Converts a string to upper case, or to lower case when Invert is set, using the culture the
 * binding passes in.
 */
namespace Norlebex.General.Presentation.ValueConverters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// value converter to convert text
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public sealed class UpperCaseConverter : InvertibleValueConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ValueConverterGuardExtensions.CheckIsType(targetType, typeof(string));

            // Null, unset and non-string values give null instead of throwing; 'abc' becomes
            // 'ABC', or stays 'abc' when inverted.
            if (ValueConverterGuardExtensions.IsNullOrUnsetValue(value) || !(value is string))
            {
                return null;
            }

            var text = (string)value;
            if (!this.Invert)
            {
                return text.ToUpper(culture);
            }

            return text.ToLower(culture);
        }

        public object ConvertBack(object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
