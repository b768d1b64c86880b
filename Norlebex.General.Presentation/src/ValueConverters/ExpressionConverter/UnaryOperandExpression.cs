/*
 * Prefix operator node applied to one child: Add and Sub work in int and double mode, LogicalNot
 * in bool mode, and any other pairing throws NotSupportedException.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    using System;

    public class UnaryOperandExpression : UnaryExpression
    {
        private readonly OperandType _op;

        public UnaryOperandExpression(OperandToken token)
        {
            this._op = token.OperandType;
        }

        public override int EvaluateInt(object[] values)
        {
            // The parser attaches the operator to the first factor only, so in '-[0]+4' with value
            // 1 this child is [0], giving -1, and the sum is 3.
            var value = this.Expression.EvaluateInt(values);

            if (this._op == OperandType.Add)
            {
                return value;
            }

            if (this._op == OperandType.Sub)
            {
                return -value;
            }

            throw new NotSupportedException();
        }

        public override bool EvaluateBool(object[] values)
        {
            // Only the '!' operator is valid here; a '-' node evaluated as bool throws.
            var value = this.Expression.EvaluateBool(values);

            if (this._op == OperandType.LogicalNot)
            {
                return !value;
            }

            throw new NotSupportedException();
        }

        public override double EvaluateDouble(object[] values)
        {
            var value = this.Expression.EvaluateDouble(values);

            if (this._op == OperandType.Add)
            {
                return value;
            }

            if (this._op == OperandType.Sub)
            {
                return -value;
            }

            throw new NotSupportedException();
        }
    }
}
