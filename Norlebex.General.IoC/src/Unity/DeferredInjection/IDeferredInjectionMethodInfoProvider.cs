/*
 * Chooses the deferred-injection method for a class type from its attributes, and returns false
 * when there is none.
 */
using System;
using System.Reflection;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    public interface IDeferredInjectionMethodInfoProvider
    {
        bool TryGetInjectionMethodInfo(Type classType, Attribute[] attributes, out MethodInfo injectionMethod);
    }
}
