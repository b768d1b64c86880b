/*
 * Base of all scanner tokens; Type is what the parser branches on.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public abstract class Token
    {
        public TokenType Type { get; protected set; }
    }
}
