/*
 * Token kinds of an expression; addition and subtraction share one kind, and multiplication and
 * division share another.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public enum TokenType
    {
        AddSub,
        MulDiv,
        LogicalAnd,
        LogicalOr,
        LogicalNot,
        OpenParenthesis,
        CloseParenthesis,
        Placeholder,
        IntLiteral,
        DoubleLiteral
    }
}
