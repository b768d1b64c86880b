/*
 * Passes an invocation on to the next step of the interception chain.
 */
namespace Norlebex.General.IoC.Interception
{
    public interface INextInvoker
    {
        IMethodReturn Invoke(IMethodInvocation input);
    }
}
