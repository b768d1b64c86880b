/*
 * Base of the evaluation tree; each node overrides only the Evaluate modes it supports, and
 * calling any other mode throws NotImplementedException.
 */
namespace Norlebex.General.Presentation.ValueConverters.ExpressionConverter
{
    using System;

    public abstract class Expression
    {
        public virtual int EvaluateInt(object[] values)
        {
            throw new NotImplementedException();
        }

        public virtual double EvaluateDouble(object[] values)
        {
            throw new NotImplementedException();
        }

        public virtual bool EvaluateBool(object[] values)
        {
            throw new NotImplementedException();
        }
    }
}
