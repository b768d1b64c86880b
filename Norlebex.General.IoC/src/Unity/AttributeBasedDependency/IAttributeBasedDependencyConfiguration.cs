/*
 * Configuration of a Unity extension that adds providers turning attribute-marked parameters into
 * resolver policies, one at a time or several at once.
 */
using Unity.Extension;

namespace Norlebex.General.IoC.Unity.AttributeBasedDependency
{
    public interface IAttributeBasedDependencyConfiguration : IUnityContainerExtensionConfigurator
    {
        void RegisterPolicyProvider(IAttributeBasedDependencyResolverPolicyProvider policyProvider);
        void RegisterPolicyProviders(params IAttributeBasedDependencyResolverPolicyProvider[] policyProviders);
    }
}
