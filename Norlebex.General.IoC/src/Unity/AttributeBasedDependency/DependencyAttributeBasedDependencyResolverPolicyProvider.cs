/*
 * Passes Unity's own DependencyAttribute to that attribute's CreateResolver for the parameter's
 * type, so [Dependency] keeps working under the attribute-based selector policies. Any other
 * attribute is declined with a null policy.
 */
using System;
using System.Reflection;

using Unity.Attributes;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public class DependencyAttributeBasedDependencyResolverPolicyProvider : IAttributeBasedDependencyResolverPolicyProvider
    {
        public bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IResolverPolicy dependencyResolverPolicy)
        {
            var dependencyAttribute = attribute as DependencyAttribute;
            if (dependencyAttribute != null)
            {
                dependencyResolverPolicy = dependencyAttribute.CreateResolver(parameterInfo.ParameterType);
                return true;
            }

            dependencyResolverPolicy = null;
            return false;
        }
    }
}
