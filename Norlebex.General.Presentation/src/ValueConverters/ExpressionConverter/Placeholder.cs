/*
 * Node that reads values[index] at evaluation time; the index comes from a bracketed token such as
 * [2].
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    public class Placeholder : Expression
    {
        private readonly int _index = -1;

        public Placeholder(int index)
        {
            this._index = index;
        }

        public override int EvaluateInt(object[] values)
        {
            // Unboxing needs the exact boxed type, so a boxed int read through EvaluateDouble
            // throws InvalidCastException; an index past the array also throws.
            return (int)values[this._index];
        }

        public override double EvaluateDouble(object[] values)
        {
            return (double)values[this._index];
        }

        public override bool EvaluateBool(object[] values)
        {
            return (bool)values[this._index];
        }
    }
}
