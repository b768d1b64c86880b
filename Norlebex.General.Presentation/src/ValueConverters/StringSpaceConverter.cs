/*
 * Formats text for display by trimming it, upper-casing it with the invariant culture and
 * inserting FillString between each pair of characters. The multi-value form joins the text of all
 * non-null inputs and passes the result through the single-value form. Both ConvertBack methods
 * are unsupported. The markup-extension base lets XAML create an instance inline.
 */
namespace Norlebex.General.Presentation.ValueConverters
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// IValueConverter to create a string with spaces between the chars of the given string
    /// </summary>
    [ValueConversion(typeof(string), typeof(string))]
    public sealed class StringSpaceConverter : ValueConverterMarkupExtensionBase, IValueConverter, IMultiValueConverter
    {
        public StringSpaceConverter(string fillString)
        {
            FillString = fillString;
        }

        /// <summary>
        /// Uses a single space as the fill.
        /// </summary>
        public StringSpaceConverter()
            : this(" ")
        {
        }

        public string FillString { get; set; }

        public object Convert(
            object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or UnsetValue gives UnsetValue, so the binding falls back to its fallback or
            // default value.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var stringValue = value.ToString();

            if (!string.IsNullOrEmpty(stringValue))
            {
                var testbuilder = new StringBuilder();

                // The culture argument is not used; trimming and invariant upper-casing turn '  ab
                // c ' into 'AB C'.
                stringValue = stringValue.Trim();
                stringValue = stringValue.ToUpper(CultureInfo.InvariantCulture);

                var chars = stringValue.ToCharArray();
                // A string of only whitespace is non-empty before Trim and empty after it, so it
                // ends here.
                if (chars.Length == 0)
                {
                    return string.Empty;
                }

                // The fill goes after every character except the last; 'AB C' with the default
                // fill becomes 'A B   C'.
                for (var i = 0; i < chars.Length - 1; i++)
                {
                    testbuilder.Append(chars[i]);
                    testbuilder.Append(this.FillString);
                }

                // Last char with no space
                testbuilder.Append(chars[chars.Length - 1]);

                return testbuilder.ToString();
            }

            return string.Empty;
        }

        public object ConvertBack(
            object value, Type typeTarget, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null entries are skipped; when every input is null the joined text is empty and the
        /// result is an empty string, not UnsetValue.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var stringbuilder = new StringBuilder();
            if (values != null)
            {
                foreach (object value in values)
                {
                    if (value != null)
                    {
                        stringbuilder.Append(value.ToString());
                    }
                }
            }

            return this.Convert(stringbuilder.ToString(), targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
