// Stand-in (not product code): interception for the Unity container stand-in, through proxies
// (RealProxy) that run the matching call handlers around each call; see Container.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Extension;
using Unity.Interception.Interceptors;
using Unity.Interception.PolicyInjection.MatchingRules;
using Unity.Interception.PolicyInjection.Pipeline;

namespace Unity.Interception.ContainerIntegration
{
    /// <summary>
    /// Makes the resolutions of the types given to <see cref="SetDefaultInterceptorFor{T}"/> return
    /// proxies; a call through a proxy runs the handlers of every policy whose matching rules all
    /// match the method, by Order, and then the target.
    /// </summary>
    public class Interception : UnityContainerExtension
    {
        private readonly Dictionary<Type, IInstanceInterceptor> _interceptors = new Dictionary<Type, IInstanceInterceptor>();
        private readonly List<PolicyDefinition> _policies = new List<PolicyDefinition>();

        public Interception SetDefaultInterceptorFor<TTypeToIntercept>(IInstanceInterceptor interceptor)
        {
            if (!interceptor.CanIntercept(typeof(TTypeToIntercept)))
            {
                throw new ArgumentException(interceptor.GetType().Name + " cannot intercept " + typeof(TTypeToIntercept));
            }
            _interceptors[typeof(TTypeToIntercept)] = interceptor;
            return this;
        }

        /// <summary>
        /// The policy name is ignored in this stub, while Unity registers the policy in the
        /// container under that name.
        /// </summary>
        public PolicyDefinition AddPolicy(string policyName)
        {
            var policy = new PolicyDefinition(Container);
            _policies.Add(policy);
            return policy;
        }

        protected override void Initialize()
        {
            Context.Strategies.Add(new InterceptionStrategy(this), UnityBuildStage.PostInitialization);
        }

        private IList<ICallHandler> HandlersFor(MethodBase method)
        {
            // Handlers are sorted by Order alone, so Order 0 comes after negative values and
            // before positive ones (orders 2, 0, 1 run as 0, 1, 2); Unity runs handlers with Order
            // 0 after all the ordered ones (1, 2, 0).
            return _policies.Where(p => p.Matches(method)).SelectMany(p => p.Handlers()).OrderBy(h => h.Order).ToList();
        }

        private class InterceptionStrategy : BuilderStrategy
        {
            private readonly Interception _interception;

            public InterceptionStrategy(Interception interception)
            {
                _interception = interception;
            }

            public override void PreBuildUp(IBuilderContext context)
            {
                var type = ((BuilderContext)context).RequestedType;
                if (context.Existing != null && _interception._interceptors.TryGetValue(type, out var interceptor))
                {
                    context.Existing = interceptor.CreateProxy(type, context.Existing, _interception.HandlersFor);
                }
            }
        }
    }

    public class PolicyDefinition
    {
        private readonly IUnityContainer _container;
        private readonly List<Func<ICallHandler>> _handlers = new List<Func<ICallHandler>>();
        private readonly List<Func<IMatchingRule>> _rules = new List<Func<IMatchingRule>>();

        internal PolicyDefinition(IUnityContainer container)
        {
            _container = container;
        }

        public PolicyDefinition AddCallHandler(ICallHandler handler)
        {
            _handlers.Add(() => handler);
            return this;
        }

        /// <summary>
        /// The handler registered under this name, resolved when a call needs it.
        /// </summary>
        public PolicyDefinition AddCallHandler(string name)
        {
            _handlers.Add(() => _container.Resolve<ICallHandler>(name));
            return this;
        }

        public PolicyDefinition AddMatchingRule(IMatchingRule rule)
        {
            _rules.Add(() => rule);
            return this;
        }

        public PolicyDefinition AddMatchingRule(string name)
        {
            _rules.Add(() => _container.Resolve<IMatchingRule>(name));
            return this;
        }

        internal bool Matches(MethodBase method) => _rules.Count > 0 && _rules.All(r => r().Matches(method));

        internal IEnumerable<ICallHandler> Handlers() => _handlers.Select(h => h());
    }
}

namespace Unity.Interception.Interceptors
{
    public interface IInstanceInterceptor
    {
        bool CanIntercept(Type type);

        object CreateProxy(Type type, object target, Func<MethodBase, IList<ICallHandler>> handlers);
    }

    internal class InterceptingProxy : RealProxy
    {
        private readonly object _target;
        private readonly Func<MethodBase, IList<ICallHandler>> _handlers;

        public InterceptingProxy(Type type, object target, Func<MethodBase, IList<ICallHandler>> handlers) : base(type)
        {
            _target = target;
            _handlers = handlers;
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var arguments = call.Args;
            var input = new MethodInvocation(_target, call.MethodBase, arguments);
            var handlers = _handlers(call.MethodBase);
            var index = 0;
            GetNextHandlerDelegate getNext = null;
            getNext = () =>
            {
                var current = index++;
                return current < handlers.Count ? handlers[current].Invoke : (InvokeHandlerDelegate)((invocation, next) => InvokeTarget(invocation, arguments));
            };
            var result = getNext()(input, getNext);
            return result.Exception != null
                ? new ReturnMessage(result.Exception, call)
                : new ReturnMessage(result.ReturnValue, arguments, arguments.Length, call.LogicalCallContext, call);
        }

        private IMethodReturn InvokeTarget(IMethodInvocation input, object[] arguments)
        {
            try
            {
                return input.CreateMethodReturn(input.MethodBase.Invoke(_target, arguments), arguments);
            }
            catch (TargetInvocationException exception)
            {
                return input.CreateExceptionMethodReturn(exception.InnerException);
            }
        }
    }

    internal class MethodInvocation : IMethodInvocation
    {
        public MethodInvocation(object target, MethodBase methodBase, object[] arguments)
        {
            Target = target;
            MethodBase = methodBase;
            Arguments = new ParameterCollection(arguments, methodBase.GetParameters());
        }

        public object Target { get; }

        public MethodBase MethodBase { get; }

        public IParameterCollection Arguments { get; }

        public IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs) => new MethodReturn { ReturnValue = returnValue };

        public IMethodReturn CreateExceptionMethodReturn(Exception ex) => new MethodReturn { Exception = ex };
    }

    internal class MethodReturn : IMethodReturn
    {
        public object ReturnValue { get; set; }

        public Exception Exception { get; set; }
    }

    /// <summary>
    /// The arguments of a call, by position or parameter name.
    /// </summary>
    internal class ParameterCollection : CollectionBase, IParameterCollection
    {
        private readonly object[] _arguments;
        private readonly ParameterInfo[] _parameters;

        public ParameterCollection(object[] arguments, ParameterInfo[] parameters)
        {
            _arguments = arguments;
            _parameters = parameters;
            InnerList.AddRange(arguments);
        }

        public object this[string parameterName]
        {
            get => _arguments[Array.FindIndex(_parameters, p => p.Name == parameterName)];
            set => _arguments[Array.FindIndex(_parameters, p => p.Name == parameterName)] = InnerList[Array.FindIndex(_parameters, p => p.Name == parameterName)] = value;
        }

        public ParameterInfo GetParameterInfo(int index) => _parameters[index];

        public ParameterInfo GetParameterInfo(string parameterName) => _parameters.First(p => p.Name == parameterName);

        object IList.this[int index]
        {
            get => _arguments[index];
            set => _arguments[index] = InnerList[index] = value;
        }
    }
}

namespace Unity.Interception.Interceptors.InstanceInterceptors.TransparentProxyInterception
{
    /// <summary>
    /// Intercepts interfaces and MarshalByRefObject classes through a transparent proxy.
    /// </summary>
    public class TransparentProxyInterceptor : IInstanceInterceptor
    {
        public bool CanIntercept(Type type) => type.IsInterface || typeof(MarshalByRefObject).IsAssignableFrom(type);

        public object CreateProxy(Type type, object target, Func<MethodBase, IList<ICallHandler>> handlers)
            => new InterceptingProxy(type, target, handlers).GetTransparentProxy();
    }
}

namespace Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception
{
    /// <summary>
    /// Intercepts interfaces.
    /// </summary>
    public class InterfaceInterceptor : IInstanceInterceptor
    {
        public bool CanIntercept(Type type) => type.IsInterface;

        /// <summary>
        /// This stub builds a RealProxy transparent proxy here, the same as
        /// TransparentProxyInterceptor does, while Unity's InterfaceInterceptor emits a generated
        /// proxy class that implements the interface.
        /// </summary>
        public object CreateProxy(Type type, object target, Func<MethodBase, IList<ICallHandler>> handlers)
            => new InterceptingProxy(type, target, handlers).GetTransparentProxy();
    }
}

namespace Unity.Interception.PolicyInjection.MatchingRules
{
    public interface IMatchingRule
    {
        bool Matches(MethodBase member);
    }
}

namespace Unity.Interception.PolicyInjection.Pipeline
{
    public delegate IMethodReturn InvokeHandlerDelegate(IMethodInvocation input, GetNextHandlerDelegate getNext);

    public delegate InvokeHandlerDelegate GetNextHandlerDelegate();

    public interface ICallHandler
    {
        IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext);

        int Order { get; set; }
    }

    /// <summary>
    /// Unity's IMethodInvocation also has Inputs and InvocationContext, which this stub leaves out.
    /// </summary>
    public interface IMethodInvocation
    {
        object Target { get; }

        MethodBase MethodBase { get; }

        IParameterCollection Arguments { get; }

        IMethodReturn CreateMethodReturn(object returnValue, params object[] outputs);

        IMethodReturn CreateExceptionMethodReturn(Exception ex);
    }

    /// <summary>
    /// Unity's IMethodReturn also has Outputs and InvocationContext, which this stub leaves out.
    /// </summary>
    public interface IMethodReturn
    {
        object ReturnValue { get; set; }

        Exception Exception { get; set; }
    }

    public interface IParameterCollection : IList
    {
        object this[string parameterName] { get; set; }

        ParameterInfo GetParameterInfo(int index);

        ParameterInfo GetParameterInfo(string parameterName);
    }
}
