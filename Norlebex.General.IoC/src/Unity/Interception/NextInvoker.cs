/*
 * Lets a container-neutral handler continue Unity's pipeline. Invoke unwraps the
 * MethodInvocationAdapter to Unity's invocation, runs the next handler from getNext on it, and
 * wraps the result. Any other IMethodInvocation implementation throws InvalidOperationException,
 * because Unity needs its own invocation object.
 */
using System;
using System.Diagnostics;

using Norlebex.General.IoC.Interception;

using UnityPipeline = Unity.Interception.PolicyInjection.Pipeline;

namespace Norlebex.General.IoC.Unity.Interception
{
    /// <inheritdoc />
    [DebuggerStepThrough]
    internal class NextInvoker : INextInvoker
    {
        private readonly UnityPipeline.GetNextHandlerDelegate _getNext;

        public NextInvoker(UnityPipeline.GetNextHandlerDelegate getNext)
        {
            _getNext = getNext;
        }

        public IMethodReturn Invoke(IMethodInvocation input)
        {
            var adapter = input as MethodInvocationAdapter;
            if (adapter == null)
            {
                throw new InvalidOperationException("Requires use of concrete adapter types");
            }

            return new MethodReturnAdapter(_getNext.Invoke().Invoke(adapter.OriginalObject(), _getNext));
        }
    }
}
