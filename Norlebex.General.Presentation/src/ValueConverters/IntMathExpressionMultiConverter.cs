/*
 * Evaluates the integer expression held in Expression against the bound int values, for a target
 * that can hold an int. The string is parsed, with all spaces removed, on the first call that gets
 * past the guards. The parsed form is kept in _intExpression and reused for every later call.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Norlebex.General.Presentation.ValueConverters.ExpressionConverter;
using Expression = Norlebex.General.Presentation.ValueConverters.ExpressionConverter.Expression;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class IntMathExpressionMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        private Expression _intExpression;

        public IntMathExpressionMultiConverter()
        {
        }

        public IntMathExpressionMultiConverter(string expressionString)
        {
            Expression = expressionString;
        }

        public string Expression { get; set; }


        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Passes for int and for wider targets such as object.
            targetType.CheckIsAssignable(typeof(int));

            // A null or unset input, or no expression, yields DependencyProperty.UnsetValue, so
            // the binding uses its fallback instead of receiving an exception.
            if (values.HasNullOrUnsetValue() || string.IsNullOrEmpty(Expression))
            {
                return DependencyProperty.UnsetValue;
            }

            values.CheckAllOfType(typeof(int));

            if (_intExpression == null)
            {
                var parser = new ExpressionParser();
                _intExpression = parser.ParseExpression(new ExpressionScanner(Expression.Replace(" ", string.Empty)));
            }
            return _intExpression.EvaluateInt(values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
