using System;
using System.Diagnostics;
using System.Reflection;

using Unity.Interception.PolicyInjection.MatchingRules;
using Unity.Interception.PolicyInjection.Pipeline;

using Norlebex.General.IoC.Validation;

namespace Norlebex.General.IoC.Unity.Interception
{
    /// <summary>
    /// Provider-specific ICallHandler that adapts provider-agnostic IInterceptionHandler to the Unity framework.
    /// </summary>
    /// <remarks>
    /// Implements both Unity's ICallHandler and IMatchingRule because both need a similarly implemented Matches method.
    /// 
    /// ICallHandler, IMatchingRule require originalObject of the IMethodInvocation to be passed in because this is a stateless implementation - instances are shared between instances.
    /// The Unity implementation tries to be more flexible so might wrap the object in some other object, and in such a case we want to call the original object.
    /// The adapter pattern we are implement does not support this because we need to bring to what could be an adapted-multiple-times object back to the version that Unity expects.
    /// Hence a MethodInvocationAdapter that can be easily unwrapped back to the original object.
    /// 
    /// In order to make this assumption safe going-forward the code asserts that the input is only of the expected type.
    /// 
    /// Unfortunately this class is not marked sealed so there is still scope for users of the class to do silly things.
    /// </remarks>
    [DebuggerStepThrough]
    internal class InterceptionHandlerAdapter : ICallHandler, IMatchingRule
    {
        /// <summary>
        /// Handlers are shared, so no state about a call is kept on this adapter.
        /// </summary>
        private readonly Norlebex.General.IoC.Interception.IInterceptionHandler _interceptionHandler;

        public InterceptionHandlerAdapter(Norlebex.General.IoC.Interception.IInterceptionHandler interceptionHandler)
        {
            _interceptionHandler = interceptionHandler.ArgumentNotNull(nameof(interceptionHandler));
        }

        /// <summary>
        /// Unity reads Order to place this handler in the pipeline; the value is not passed on to
        /// the wrapped handler.
        /// </summary>
        public int Order { get; set; }

        public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
        {
            // The Unity invocation is wrapped on the way in, and the result is unwrapped back to
            // the Unity return Unity expects.
            return GetOriginal(_interceptionHandler.Invoke(new MethodInvocationAdapter(input), new NextInvoker(getNext)));
        }

        /// <summary>
        /// Serves both ICallHandler and IMatchingRule, so one handler decides both which members
        /// are intercepted and how.
        /// </summary>
        public bool Matches(MethodBase member)
        {
            return _interceptionHandler.Matches(member);
        }

        private IMethodReturn GetOriginal(Norlebex.General.IoC.Interception.IMethodReturn methodReturn)
        {
            // Only returns built through MethodInvocationAdapter or NextInvoker can be unwrapped;
            // any other IMethodReturn implementation is rejected.
            var actualType = methodReturn as MethodReturnAdapter;
            if (actualType == null)
            {
                throw new InvalidOperationException("IMethodReturn must be created using factory methods");
            }

            return actualType.OriginalObject;
        }
    }
}
