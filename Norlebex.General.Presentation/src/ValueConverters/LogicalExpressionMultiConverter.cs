/*
 * Evaluates the boolean expression held in Expression over the bound bool values, for a target
 * that can hold a bool. The guards run in order: target type, null or unset inputs, input types,
 * then a missing expression. Each failing guard either throws or returns
 * DependencyProperty.UnsetValue. The expression is parsed once, with spaces stripped, and cached
 * for this instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Norlebex.General.Presentation.ValueConverters.ExpressionConverter;
using Expression = Norlebex.General.Presentation.ValueConverters.ExpressionConverter.Expression;

namespace Norlebex.General.Presentation.ValueConverters
{
    public sealed class LogicalExpressionMultiConverter : ValueConverterMarkupExtensionBase, IMultiValueConverter
    {
        private Expression _boolExpression;

        public LogicalExpressionMultiConverter()
        {
        }

        public LogicalExpressionMultiConverter(string expressionString)
        {
            Expression = expressionString;
        }

        public string Expression { get; set; }


        public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            targetType.CheckIsAssignable(typeof(bool));

            if (values.HasNullOrUnsetValue())
            {
                return DependencyProperty.UnsetValue;
            }

            values.CheckAllOfType(typeof(bool));

            if (string.IsNullOrEmpty(Expression))
            {
                return DependencyProperty.UnsetValue;
            }

            if (_boolExpression == null)
            {
                var parser = new ExpressionParser();
                // Because the parsed form is cached here, setting Expression after the first
                // evaluation does not change what later calls compute.
                _boolExpression = parser.ParseExpression(new ExpressionScanner(Expression.Replace(" ", string.Empty)));
            }
            return _boolExpression.EvaluateBool(values);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
