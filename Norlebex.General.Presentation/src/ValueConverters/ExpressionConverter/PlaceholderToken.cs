/*
 * Token for a bracketed placeholder, holding the index parsed from between the brackets.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class PlaceholderToken : Token
    {
        public PlaceholderToken(ushort value)
        {
            this.Index = value;
            this.Type = TokenType.Placeholder;
        }

        public ushort Index { get; private set; }
    }
}
