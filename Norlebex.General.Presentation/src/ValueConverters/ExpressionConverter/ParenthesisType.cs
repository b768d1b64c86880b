/*
 * Which side of a parenthesised group a parenthesis token marks.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public enum ParenthesisType
    {
        Open,
        Close
    }
}
