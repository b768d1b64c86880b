// Stand-in (not product code): the build pipeline of the Unity container stand-in; see Container.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Unity.Builder.Strategy;
using Unity.Lifetime;
using Unity.ObjectBuilder.BuildPlan.Selection;
using Unity.Policy;
using Unity.Registration;
using Unity.Resolution;

namespace Unity.Builder
{
    public interface INamedType
    {
        Type Type { get; }

        string Name { get; }
    }

    /// <summary>
    /// A type and a name; two keys with the same type and name are equal.
    /// </summary>
    public class NamedTypeBuildKey : INamedType
    {
        public NamedTypeBuildKey(Type type) : this(type, null)
        {
        }

        public NamedTypeBuildKey(Type type, string name)
        {
            Type = type;
            Name = string.IsNullOrEmpty(name) ? null : name;
        }

        public Type Type { get; }

        public string Name { get; }

        public override bool Equals(object obj)
        {
            return obj is NamedTypeBuildKey other && other.Type == Type && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return (Type?.GetHashCode() ?? 0) ^ (Name?.GetHashCode() ?? 0);
        }
    }

    /// <summary>
    /// The stages of a build, in the order they run.
    /// </summary>
    public enum UnityBuildStage
    {
        Setup,
        Lifetime,
        TypeMapping,
        PreCreation,
        Creation,
        Initialization,
        PostInitialization
    }

    public interface IBuilderContext
    {
        /// <summary>
        /// The key being built: first the registration (an IContainerRegistration) or a plain key; strategies may replace it.
        /// </summary>
        INamedType BuildKey { get; set; }

        /// <summary>
        /// The explicit registration (a ContainerRegistration), or null.
        /// </summary>
        IPolicySet Registration { get; }

        object Existing { get; set; }

        bool BuildComplete { get; set; }

        /// <summary>
        /// The policies of this resolve, shared with the builds it starts, over the container's.
        /// </summary>
        IPolicyList Policies { get; }

        IPolicyList PersistentPolicies { get; }

        IUnityContainer Container { get; }

        object NewBuildUp(Type type, string name);
    }

    internal class BuilderContext : IBuilderContext
    {
        private readonly UnityContainer _container;
        private readonly ResolverOverride[] _overrides;

        public BuilderContext(UnityContainer container, IPolicyList policies, ResolverOverride[] overrides)
        {
            _container = container;
            Policies = policies;
            _overrides = overrides;
        }

        public INamedType BuildKey { get; set; }

        public Type RequestedType { get; private set; }

        public IPolicySet Registration { get; private set; }

        public object Existing { get; set; }

        public bool BuildComplete { get; set; }

        public IPolicyList Policies { get; }

        public IPolicyList PersistentPolicies => _container.Policies;

        public IUnityContainer Container => _container;

        public LifetimeManager Lifetime { get; set; }

        /// <summary>
        /// Runs the strategies' PreBuildUp in stage order until one completes the build, then
        /// their PostBuildUp in reverse order.
        /// </summary>
        public object NewBuildUp(Type type, string name)
        {
            var registration = _container.FindRegistration(type, name);
            var context = new BuilderContext(_container, Policies, _overrides)
            {
                RequestedType = type,
                Registration = registration,
                BuildKey = (INamedType)registration ?? new NamedTypeBuildKey(type, name)
            };
            // In this stub, an exception thrown by a strategy leaves NewBuildUp with no recovery
            // step. Unity differs: its build chain catches the exception, runs its recovery, which
            // releases a synchronized lifetime manager's lock, and then rethrows.
            var done = new Stack<BuilderStrategy>();
            foreach (var strategy in _container.Strategies.Ordered())
            {
                strategy.PreBuildUp(context);
                done.Push(strategy);
                if (context.BuildComplete)
                {
                    break;
                }
            }
            while (done.Count > 0)
            {
                done.Pop().PostBuildUp(context);
            }
            return context.Existing;
        }

        public bool TryGetOverride(ParameterInfo parameter, out object value)
        {
            foreach (var resolverOverride in _overrides.Reverse())
            {
                if (resolverOverride.TryGetValue(BuildKey.Type, parameter, out value))
                {
                    return true;
                }
            }
            value = null;
            return false;
        }
    }

    /// <summary>
    /// Hands a stored object back (and ends the build), or stores what the build created.
    /// </summary>
    internal class LifetimeStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            var builder = (BuilderContext)context;
            builder.Lifetime = (context.Registration as ContainerRegistration)?.LifetimeManager;
            var value = builder.Lifetime?.GetValue();
            if (value != null)
            {
                builder.Lifetime = null;
                context.Existing = value;
                context.BuildComplete = true;
            }
        }

        public override void PostBuildUp(IBuilderContext context)
        {
            var builder = (BuilderContext)context;
            if (builder.Lifetime != null && context.Existing != null)
            {
                builder.Lifetime.SetValue(context.Existing, ((ContainerRegistration)context.Registration).Owner.Lifetimes);
            }
        }
    }

    /// <summary>
    /// Maps a registration onto its target type; a target with its own registration is built
    /// through that registration, so both share its lifetime.
    /// </summary>
    internal class TypeMappingStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            if (!(context.Registration is ContainerRegistration registration) || registration.MappedToType == registration.RegisteredType)
            {
                return;
            }
            var target = registration.Owner.FindRegistration(registration.MappedToType, registration.Name);
            if (target != null && registration.InjectionFactory == null && registration.InjectionConstructor == null)
            {
                context.Existing = context.NewBuildUp(registration.MappedToType, registration.Name);
                context.BuildComplete = true;
                return;
            }
            context.BuildKey = new NamedTypeBuildKey(registration.MappedToType, registration.Name);
        }
    }

    /// <summary>
    /// Creates the object: through the registration's factory, or through a constructor that the
    /// registration or the constructor selector policy selects; then calls the injection methods.
    /// </summary>
    internal class BuildPlanStrategy : BuilderStrategy
    {
        public override void PreBuildUp(IBuilderContext context)
        {
            if (context.Existing != null)
            {
                return;
            }
            var registration = context.Registration as ContainerRegistration;
            if (registration?.InjectionFactory != null)
            {
                context.Existing = registration.InjectionFactory(context.Container);
                return;
            }
            var type = context.BuildKey.Type;
            if (type.IsInterface || type.IsAbstract || type.IsGenericTypeDefinition)
            {
                throw new InvalidOperationException("The type " + type + " cannot be constructed: it is not registered.");
            }
            var constructor = registration?.InjectionConstructor?.Select(type) ?? context.Policies.Get<IConstructorSelectorPolicy>(context.BuildKey).SelectConstructor(context);
            context.Existing = Invoke(context, constructor.Constructor, constructor.ParameterResolvers, null);
            foreach (var method in context.Policies.Get<IMethodSelectorPolicy>(context.BuildKey).SelectMethods(context))
            {
                Invoke(context, method.Method, method.ParameterResolvers, context.Existing);
            }
        }

        private static object Invoke(IBuilderContext context, MethodBase method, IResolverPolicy[] resolvers, object target)
        {
            var parameters = method.GetParameters();
            var arguments = new object[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                if (!((BuilderContext)context).TryGetOverride(parameters[i], out arguments[i]))
                {
                    arguments[i] = resolvers[i].Resolve(context);
                }
            }
            try
            {
                return method is ConstructorInfo constructor ? constructor.Invoke(arguments) : method.Invoke(target, arguments);
            }
            catch (TargetInvocationException exception)
            {
                throw exception.InnerException;
            }
        }
    }
}

namespace Unity.Builder.Strategy
{
    public abstract class BuilderStrategy
    {
        public virtual void PreBuildUp(IBuilderContext context)
        {
        }

        public virtual void PostBuildUp(IBuilderContext context)
        {
        }
    }
}

namespace Unity.Strategy
{
    public interface IStagedStrategyChain<in TStrategy, in TStage>
    {
        void Add(TStrategy strategy, TStage stage);
    }
}

namespace Unity.Builder
{
    /// <summary>
    /// The strategies by stage; a child container's chain runs its parent's strategies first.
    /// </summary>
    internal class StagedStrategyChain : Unity.Strategy.IStagedStrategyChain<BuilderStrategy, UnityBuildStage>
    {
        private readonly StagedStrategyChain _parent;
        private readonly List<KeyValuePair<UnityBuildStage, BuilderStrategy>> _strategies = new List<KeyValuePair<UnityBuildStage, BuilderStrategy>>();

        public StagedStrategyChain(StagedStrategyChain parent)
        {
            _parent = parent;
        }

        public void Add(BuilderStrategy strategy, UnityBuildStage stage)
        {
            _strategies.Add(new KeyValuePair<UnityBuildStage, BuilderStrategy>(stage, strategy));
        }

        public IEnumerable<BuilderStrategy> Ordered()
        {
            return All().OrderBy(s => s.Key).Select(s => s.Value).ToList();
        }

        private IEnumerable<KeyValuePair<UnityBuildStage, BuilderStrategy>> All()
        {
            return (_parent?.All() ?? Enumerable.Empty<KeyValuePair<UnityBuildStage, BuilderStrategy>>()).Concat(_strategies);
        }
    }
}
