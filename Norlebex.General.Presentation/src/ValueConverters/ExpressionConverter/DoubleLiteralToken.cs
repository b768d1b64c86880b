/*
 * Scanner token for a number written with a decimal point, such as 1.5, holding its parsed value.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class DoubleLiteralToken : Token
    {
        public DoubleLiteralToken(double value)
        {
            this.Value = value;
            this.Type = TokenType.DoubleLiteral;
        }

        public double Value { get; private set; }
    }
}
