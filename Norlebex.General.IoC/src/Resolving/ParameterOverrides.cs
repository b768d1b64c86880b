/*
 * Collection of name-to-value parameter overrides, where each Add produces a ParameterOverride.
 */
namespace Norlebex.General.IoC.Resolving
{
    public class ParameterOverrides : OverrideCollection<ParameterOverride, string, object>
    {
        protected override ParameterOverride MakeOverride(string key, object value)
        {
            return new ParameterOverride(key, value);
        }
    }
}
