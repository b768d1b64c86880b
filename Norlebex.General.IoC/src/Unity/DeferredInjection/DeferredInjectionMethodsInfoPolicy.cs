/*
 * Carries the deferred injection method chosen for one build key from one build stage to the next.
 * Construction rejects a null method.
 */
using System.Reflection;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.DeferredInjection
{
    internal class DeferredInjectionMethodsInfoPolicy : IDeferredInjectionMethodsInfoPolicy
    {
        public DeferredInjectionMethodsInfoPolicy(MethodInfo methodInfo)
        {
            DeferredInjectionMethod = methodInfo.ArgumentNotNull(nameof(methodInfo));
        }

        public MethodInfo DeferredInjectionMethod { get; private set; }
    }
}
