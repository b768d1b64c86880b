/*
 * Binary operator node that evaluates both children in the same mode and then applies its
 * operator: +, -, * and / for int and double, logical and/or for bool. Calling a mode that does
 * not fit the operator, such as EvaluateBool on an Add node, throws NotSupportedException.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    using System;

    public class OperandExpression : BinaryExpression
    {
        private readonly OperandType _op;

        public OperandExpression(OperandToken token)
        {
            this._op = token.OperandType;
        }

        /// <summary>
        /// Integer mode truncates division toward zero and throws DivideByZeroException for a zero
        /// divisor; with values 7 and 2, '[0]/[1]' gives 3.
        /// </summary>
        public override int EvaluateInt(object[] values)
        {
            var left = this.LeftExpression.EvaluateInt(values);
            var right = this.RightExpression.EvaluateInt(values);

            if (this._op == OperandType.Add)
            {
                return left + right;
            }

            if (this._op == OperandType.Sub)
            {
                return left - right;
            }

            if (this._op == OperandType.Mul)
            {
                return left * right;
            }

            if (this._op == OperandType.Div)
            {
                return left / right;
            }

            throw new NotSupportedException();
        }

        public override bool EvaluateBool(object[] values)
        {
            // Both operands are evaluated before the operator is applied, so the right side runs
            // even when the left side already decides the result.
            var left = this.LeftExpression.EvaluateBool(values);
            var right = this.RightExpression.EvaluateBool(values);

            if (this._op == OperandType.LogicalAnd)
            {
                return left && right;
            }

            if (this._op == OperandType.LogicalOr)
            {
                return left || right;
            }

            throw new NotSupportedException();
        }

        public override double EvaluateDouble(object[] values)
        {
            var left = this.LeftExpression.EvaluateDouble(values);
            var right = this.RightExpression.EvaluateDouble(values);

            if (this._op == OperandType.Add)
            {
                return left + right;
            }

            if (this._op == OperandType.Sub)
            {
                return left - right;
            }

            if (this._op == OperandType.Mul)
            {
                return left * right;
            }

            if (this._op == OperandType.Div)
            {
                // Double division yields infinity or NaN for a zero divisor instead of throwing;
                // 7.0/2.0 gives 3.5.
                return left / right;
            }

            throw new NotSupportedException();
        }
    }
}
