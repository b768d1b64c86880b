/*
 * Combines several method-info providers into one. They are asked in registration order with the
 * same type and attributes, and the first to return true supplies the method. If none does, or the
 * list is empty, the result is false with a null method.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    /// <summary>
    /// this class is needed to support multiple providers by <see cref="DeferredMethodInjectionExtension"/>
    /// </summary>
    internal sealed class DeferredInjectionMethodInfoProviderList : List<IDeferredInjectionMethodInfoProvider>, IDeferredInjectionMethodInfoProvider
    {
        public bool TryGetInjectionMethodInfo(Type classType, Attribute[] attributes, out MethodInfo injectionMethod)
        {
            foreach (var providers in this)
            {
                if (providers.TryGetInjectionMethodInfo(classType, attributes, out injectionMethod))
                {
                    return true;
                }
            }

            injectionMethod = null;
            return false;
        }
    }
}
