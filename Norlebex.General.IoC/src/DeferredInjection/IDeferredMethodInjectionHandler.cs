/*
 * Contract for code that performs a deferred method injection on a target object.
 */
using System.Reflection;

namespace Norlebex.General.IoC.DeferredInjection
{
    public interface IDeferredMethodInjectionHandler
    {
        void InjectDeferred(MethodInfo info, object target);
    }
}
