/*
 * Constant double node in the parsed tree; it answers only EvaluateDouble, so the other Evaluate
 * calls throw.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class DoubleLiteral : Expression
    {
        private readonly double _value;

        public DoubleLiteral(double value)
        {
            this._value = value;
        }

        public override double EvaluateDouble(object[] values)
        {
            return this._value;
        }
    }
}
