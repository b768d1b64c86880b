/*
 * Override that supplies a value for a parameter identified by name. Accept routes the name and
 * the value to the visitor's string overload.
 */
namespace Norlebex.General.IoC.Resolving
{
    public class ParameterOverride : ResolverOverride
    {
        #region Fields

        private readonly string _parameterName;

        private readonly object _parameterValue;

        #endregion

        #region .Ctor

        public ParameterOverride(string parameterName, object parameterValue)
        {
            _parameterName = parameterName;
            _parameterValue = parameterValue;
        }

        #endregion

        #region Public methods

        public override void Accept(IResolverOverrideVisitor visitor)
        {
            visitor.Visit(_parameterName, _parameterValue);
        }

        #endregion
    }
}
