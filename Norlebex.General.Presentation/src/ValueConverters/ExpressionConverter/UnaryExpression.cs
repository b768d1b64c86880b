/*
 * Expression node wrapping a single operand, which the parser sets after creation.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class UnaryExpression : Expression
    {
        public Expression Expression { get; set; }
    }
}
