/*
 * Turns a TAttribute on a parameter into a named resolution by the parameter's type. The name
 * comes from a callback that receives both the attribute and the type declaring the constructor or
 * method that owns the parameter, so one attribute can yield a different name in each consuming
 * class. Attributes of other types are declined with a null policy, letting the provider list try
 * the next provider.
 */
using System;
using System.Reflection;

using Unity.Policy;
using Unity.ResolverPolicy;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public sealed class DeclaringTypeNameBasedDependencyResolverPolicyProvider<TAttribute> : IAttributeBasedDependencyResolverPolicyProvider
        where TAttribute : Attribute
    {
        private readonly Func<TAttribute, Type, string> _dependencyNameCallback;

        public DeclaringTypeNameBasedDependencyResolverPolicyProvider(Func<TAttribute, Type, string> dependencyNameCallback)
        {
            _dependencyNameCallback = dependencyNameCallback.ArgumentNotNull(nameof(dependencyNameCallback));
        }

        public bool TryGetResolverPolicy(ParameterInfo parameterInfo, Attribute attribute, out IResolverPolicy dependencyResolverPolicy)
        {
            var actualAttribute = attribute as TAttribute;
            if (actualAttribute != null)
            {
                var declaringType = parameterInfo.Member.DeclaringType;
                var dependencyName = _dependencyNameCallback(actualAttribute, declaringType);
                dependencyResolverPolicy = new NamedTypeDependencyResolverPolicy(parameterInfo.ParameterType, dependencyName);
                return true;
            }

            dependencyResolverPolicy = null;
            return false;
        }
    }
}
