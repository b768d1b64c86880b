/*
 * The operators an expression converter can apply, arithmetic and logical.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public enum OperandType
    {
        Add,
        Sub,
        Mul,
        Div,
        LogicalAnd,
        LogicalOr,
        LogicalNot
    }
}
