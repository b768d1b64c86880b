/*
 * Expression node with two operands, which the parser fills in as it assembles operator trees.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public abstract class BinaryExpression : Expression
    {
        public Expression RightExpression { get; set; }

        public Expression LeftExpression { get; set; }
    }
}
