/*
 * Builder policy that carries the method chosen for deferred injection.
 */
using System.Reflection;
using Unity.Policy;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    internal interface IDeferredInjectionMethodsInfoPolicy : IBuilderPolicy
    {
        MethodInfo DeferredInjectionMethod { get; }
    }
}
