/*
 * Token for '(' or ')', typed OpenParenthesis or CloseParenthesis so the parser can match nesting.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class ParenthesisToken : Token
    {
        public ParenthesisToken(ParenthesisType type)
        {
            this.ParenthesisType = type;
            this.Type = type == ParenthesisType.Open ? TokenType.OpenParenthesis : TokenType.CloseParenthesis;
        }

        public ParenthesisType ParenthesisType { get; private set; }
    }
}
