/*
 * Multi-value binding converter, usable inline as a XAML markup extension, that returns half the
 * difference of its first two double inputs.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Converters
{
    public class MiddleConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Returning the instance itself lets XAML use the converter without declaring it as a
        /// resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values must be boxed doubles or the cast throws; for example, 400 and 100 give
            // 200 - 50 = 150.
            return (double)values[0] * 0.5 - (double)values[1] * 0.5;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
