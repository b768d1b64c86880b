/*
 * Collection of type-to-value dependency overrides, where each Add creates a DependencyOverride.
 */
using System;

namespace Norlebex.General.IoC.Resolving
{
    public class DependencyOverrides : OverrideCollection<DependencyOverride, Type, object>
    {
        protected override DependencyOverride MakeOverride(Type key, object value)
        {
            return new DependencyOverride(key, value);
        }
    }
}
