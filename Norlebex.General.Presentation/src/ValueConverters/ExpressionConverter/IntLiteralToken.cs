/*
 * Scanner token for a number without a decimal point, holding its parsed int value.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class IntLiteralToken : Token
    {
        public IntLiteralToken(int value)
        {
            this.Value = value;
            this.Type = TokenType.IntLiteral;
        }

        public int Value { get; private set; }
    }
}
