/*
 * Configuration of a Unity extension for deferred method injection. It sets the handler that
 * performs the injection and adds providers, singly or in bulk, that choose the injected method.
 */
using Norlebex.General.IoC.DeferredInjection;
using Unity.Extension;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    public interface IDeferredMethodInjectionConfiguration : IUnityContainerExtensionConfigurator
    {
        void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler);

        void RegisterMethodInfoProvider(IDeferredInjectionMethodInfoProvider methodInfoProvider);
        void RegisterMethodInfoProviders(params IDeferredInjectionMethodInfoProvider[] methodInfoProviders);
    }
}
