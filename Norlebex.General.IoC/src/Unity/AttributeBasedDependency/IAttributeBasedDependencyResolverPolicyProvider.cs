/*
 * Tries to map a parameter and one of its attributes to a resolver policy, and returns false when
 * the pair doesn't apply.
 */
using System;
using System.Reflection;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public interface IAttributeBasedDependencyResolverPolicyProvider
    {
        bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IResolverPolicy dependencyResolverPolicy);
    }
}
