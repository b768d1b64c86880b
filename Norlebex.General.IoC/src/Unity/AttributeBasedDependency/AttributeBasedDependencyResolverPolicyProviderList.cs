/*
 * Chooses the resolver for one constructor or method parameter. It walks the parameter's own
 * attributes (inherit: false) and, for each attribute, asks the providers in registration order;
 * the first provider that accepts wins. With no attributes, or no accepting provider, the
 * parameter is resolved by its type without a name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Unity.Policy;
using Unity.ResolverPolicy;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    /// <summary>
    /// this class is needed to support multiple providers by <see cref="AttributeBasedDependencyExtension"/>
    /// </summary>
    public class AttributeBasedDependencyResolverPolicyProviderList : List<IAttributeBasedDependencyResolverPolicyProvider>, IAttributeBasedDependencyResolverPolicyCreator
    {
        public IResolverPolicy CreateResolver(ParameterInfo parameter)
        {
            foreach (Attribute attribute in parameter.GetCustomAttributes(inherit: false))
            {
                foreach (var policyProvider in this)
                {
                    IResolverPolicy dependencyResolverPolicy;
                    // Attribute order outranks provider order: for [A][B], a provider accepting A
                    // wins over one accepting B.
                    if (policyProvider.TryGetResolverPolicy(parameter, attribute, out dependencyResolverPolicy))
                    {
                        return dependencyResolverPolicy;
                    }
                }
            }

            return new NamedTypeDependencyResolverPolicy(parameter.ParameterType, null);
        }
    }
}
