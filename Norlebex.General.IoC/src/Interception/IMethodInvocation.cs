/*
 * Describes one intercepted call by its target, method and arguments, and builds its result as
 * either a return value with outputs or an exception.
 */
using System;
using System.Reflection;

namespace Norlebex.General.IoC.Interception
{
    public interface IMethodInvocation
    {
        object Target();
        MethodBase MethodBase();
        IParameterCollection Arguments();

        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);
        IMethodReturn CreateExceptionMethodReturn(
            Exception exception);
    }
}
