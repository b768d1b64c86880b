/*
 * Operator token that records the exact operator and sorts it into the token type the parser uses
 * for precedence: Add and Sub share AddSub, Mul and Div share MulDiv.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class OperandToken : Token
    {
        public OperandToken(OperandType operandType)
        {
            this.OperandType = operandType;

            if (operandType == OperandType.Add || operandType == OperandType.Sub)
            {
                this.Type = TokenType.AddSub;
            }
            else if (operandType == OperandType.Mul || operandType == OperandType.Div)
            {
                this.Type = TokenType.MulDiv;
            }
            else if (operandType == OperandType.LogicalOr)
            {
                this.Type = TokenType.LogicalOr;
            }
            else if (operandType == OperandType.LogicalAnd)
            {
                this.Type = TokenType.LogicalAnd;
            }
            else
            {
                // Any remaining operator, which the scanner produces only for '!', becomes
                // LogicalNot.
                this.Type = TokenType.LogicalNot;
            }
        }

        public OperandType OperandType { get; private set; }
    }
}
