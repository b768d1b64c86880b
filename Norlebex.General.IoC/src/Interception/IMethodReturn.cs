/*
 * Result of an intercepted call. Both its return value and its exception can be replaced.
 */
using System;

namespace Norlebex.General.IoC.Interception
{
    public interface IMethodReturn
    {
        object ReturnValue { get; set; }
        Exception Exception { get; set; }
    }
}
