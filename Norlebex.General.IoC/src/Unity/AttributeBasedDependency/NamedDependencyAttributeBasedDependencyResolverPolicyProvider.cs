/*
 * Turns an attribute of type T on a parameter into a resolution by the parameter's type, under the
 * name the callback reads from the attribute. The name depends on the attribute alone, not on the
 * consuming class, so every class using the same attribute value gets the same registration. Other
 * attributes are declined with a null policy.
 */
using System;
using System.Reflection;

using Unity.Policy;
using Unity.ResolverPolicy;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public class NamedDependencyAttributeBasedDependencyResolverPolicyProvider<T> : IAttributeBasedDependencyResolverPolicyProvider
        where T : Attribute
    {
        private readonly Func<T, string> _dependencyNameCallback;

        public NamedDependencyAttributeBasedDependencyResolverPolicyProvider(Func<T, string> dependencyNameCallback)
        {
            _dependencyNameCallback = dependencyNameCallback.ArgumentNotNull(nameof(dependencyNameCallback));
        }

        public bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IResolverPolicy dependencyResolverPolicy)
        {
            var actualAttribute = attribute as T;
            if (actualAttribute != null)
            {
                dependencyResolverPolicy = new NamedTypeDependencyResolverPolicy(parameterInfo.ParameterType, _dependencyNameCallback(actualAttribute));
                return true;
            }

            dependencyResolverPolicy = null;
            return false;
        }
    }
}
