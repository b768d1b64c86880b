/*
 * Installs attribute-driven resolution into a Unity container: Initialize replaces the default
 * constructor and method selector policies with ones that ask a provider list for each parameter's
 * resolver. Both policies are handed the same list instance, so the order in which providers are
 * registered decides which provider wins.
 */
using Unity.Extension;
using Unity.Policy;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public class AttributeBasedDependencyExtension : UnityContainerExtension, IAttributeBasedDependencyConfiguration
    {
        private readonly AttributeBasedDependencyResolverPolicyProviderList _policyProviders = new AttributeBasedDependencyResolverPolicyProviderList();

        protected override void Initialize()
        {
            Context.Policies.SetDefault<IConstructorSelectorPolicy>(new AttributeBasedConstructorSelectorPolicy(_policyProviders));
            Context.Policies.SetDefault<IMethodSelectorPolicy>(new AttributeBasedMethodSelectorPolicy(_policyProviders));
        }

        public void RegisterPolicyProvider(IAttributeBasedDependencyResolverPolicyProvider policyProvider)
        {
            policyProvider.ArgumentNotNull(nameof(policyProvider));
            _policyProviders.Add(policyProvider);
        }

        /// <summary>
        /// Registers the providers in array order. A null array fails in the loop. A null element
        /// throws from RegisterPolicyProvider, and the providers before it stay registered.
        /// </summary>
        public void RegisterPolicyProviders(IAttributeBasedDependencyResolverPolicyProvider[] policyProviders)
        {
            foreach (var policyProvider in policyProviders)
            {
                RegisterPolicyProvider(policyProvider);
            }
        }
    }
}
