/*
 * Interceptor that picks methods through Matches and wraps their calls around the next invoker.
 */
using System.Reflection;

namespace Norlebex.General.IoC.Interception
{
    public interface IInterceptionHandler
    {
        bool Matches(MethodBase member);
        IMethodReturn Invoke(IMethodInvocation input, INextInvoker nextInvoker);
    }
}
