/*
 * Wraps Unity's IMethodInvocation in the container-neutral interface: it forwards the target,
 * method and arguments, and wraps every return it creates in a MethodReturnAdapter. The wrapped
 * invocation is kept so NextInvoker can hand Unity its own object back. Returns must be built with
 * CreateMethodReturn or CreateExceptionMethodReturn, because InterceptionHandlerAdapter rejects
 * any IMethodReturn that is not a MethodReturnAdapter.
 */
using System;
using System.Diagnostics;
using System.Reflection;

using Norlebex.General.IoC.Interception;

using UnityPipeline = Unity.Interception.PolicyInjection.Pipeline;

namespace Norlebex.General.IoC.Unity.Interception
{
    /// <inheritdoc />
    [DebuggerStepThrough]
    internal class MethodInvocationAdapter : IMethodInvocation
    {
        private readonly UnityPipeline.IMethodInvocation _originalMethodInvocation;

        public MethodInvocationAdapter(UnityPipeline.IMethodInvocation originalMethodInvocation)
        {
            _originalMethodInvocation = originalMethodInvocation;
        }

        public UnityPipeline.IMethodInvocation OriginalObject()
        {
            return _originalMethodInvocation;
        }

        public object Target()
        {
            return _originalMethodInvocation.Target;
        }

        public MethodBase MethodBase()
        {
            return _originalMethodInvocation.MethodBase;
        }

        /// <summary>
        /// A new adapter is created on each call, but writes through it reach Unity's argument
        /// collection.
        /// </summary>
        public IParameterCollection Arguments()
        {
            return new ParameterCollectionAdapter(_originalMethodInvocation.Arguments);
        }

        public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs)
        {
            return new MethodReturnAdapter(_originalMethodInvocation.CreateMethodReturn(returnValue, outputs));
        }

        public IMethodReturn CreateExceptionMethodReturn(Exception exception)
        {
            return new MethodReturnAdapter(_originalMethodInvocation.CreateExceptionMethodReturn(exception));
        }
    }
}
