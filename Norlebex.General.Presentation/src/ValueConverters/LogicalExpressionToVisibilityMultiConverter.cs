/*
 * Turns the result of a boolean expression over the bound values into a Visibility. It does this
 * by chaining a LogicalExpressionMultiConverter with WPF's BooleanToVisibilityConverter.
 * Conversion back is unsupported.
 */
using System;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class LogicalExpressionToVisibilityMultiConverter : ValueConverterMarkupExtensionBase, System.Windows.Data.IMultiValueConverter
    {
        private readonly string _expressionString;

        public LogicalExpressionToVisibilityMultiConverter(string expressionString)
        {
            _expressionString = expressionString;
        }


        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            targetType.CheckIsType(typeof(System.Windows.Visibility));

            // Built anew on each call, so the expression is parsed every time instead of being
            // cached.
            var exprConverter = new LogicalExpressionMultiConverter(_expressionString);
            object exprConverted = exprConverter.Convert(values, typeof(bool), parameter, culture);

            var boolToVisConverter = new System.Windows.Controls.BooleanToVisibilityConverter();
            // True becomes Visible. False, and the UnsetValue returned for null inputs, become
            // Collapsed.
            return boolToVisConverter.Convert(exprConverted, targetType, parameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
