/*
 * Builder policy that exposes the handler which carries out deferred method injection.
 */
using Norlebex.General.IoC.DeferredInjection;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    public interface IDeferredMethodInjectionRegistrationPolicy : IBuilderPolicy
    {
        IDeferredMethodInjectionHandler InjectionHandler { get; }
    }
}
