/*
 * Constant int node; it answers only EvaluateInt, so evaluating it as double or bool throws.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class IntLiteral : Expression
    {
        private readonly int _value;

        public IntLiteral(int value)
        {
            this._value = value;
        }

        public override int EvaluateInt(object[] values)
        {
            return this._value;
        }
    }
}
