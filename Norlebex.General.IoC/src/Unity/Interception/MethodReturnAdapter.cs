/*
 * Exposes Unity's IMethodReturn through the container-neutral interface. ReturnValue and Exception
 * are read and written straight through, so a handler that changes them changes what Unity
 * returns. OriginalObject is how InterceptionHandlerAdapter gets the Unity object back.
 */
using System;
using System.Diagnostics;

using Norlebex.General.IoC.Interception;

using UnityPipeline = Unity.Interception.PolicyInjection.Pipeline;

namespace Norlebex.General.IoC.Unity.Interception
{
    /// <inheritdoc />
    [DebuggerStepThrough]
    internal class MethodReturnAdapter : IMethodReturn
    {
        private readonly UnityPipeline.IMethodReturn _originalMethodReturn;

        public MethodReturnAdapter(UnityPipeline.IMethodReturn originalMethodReturn)
        {
            _originalMethodReturn = originalMethodReturn;
        }

        public UnityPipeline.IMethodReturn OriginalObject => _originalMethodReturn;

        public object ReturnValue
        {
            get { return _originalMethodReturn.ReturnValue; }
            set { _originalMethodReturn.ReturnValue = value; }
        }

        public Exception Exception
        {
            get { return _originalMethodReturn.Exception; }
            set { _originalMethodReturn.Exception = value; }
        }
    }
}
