// Stand-in (not product code): a small working dependency injection container with the surface of
// the older Unity container API that Norlebex.General.IoC is written against. Written from
// General.IoC's calls; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Builder;
using Unity.Builder.Strategy;
using Unity.Exceptions;
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;
using Unity.ObjectBuilder.BuildPlan.Selection;
using Unity.Policy;
using Unity.Registration;
using Unity.Resolution;

namespace Unity
{
    /// <summary>
    /// Unity's own IUnityContainer has more members than this stub declares, among them Parent and
    /// BuildUp.
    /// </summary>
    public interface IUnityContainer : IDisposable
    {
        IEnumerable<IContainerRegistration> Registrations { get; }

        IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers);

        IUnityContainer RegisterInstance(Type type, string name, object instance, LifetimeManager lifetimeManager);

        object Resolve(Type type, string name, params ResolverOverride[] resolverOverrides);

        IEnumerable<object> ResolveAll(Type type, params ResolverOverride[] resolverOverrides);

        IUnityContainer AddExtension(UnityContainerExtension extension);

        object Configure(Type configurationInterface);

        bool IsRegistered(Type type, string name);

        IUnityContainer CreateChildContainer();
    }

    /// <summary>
    /// Builds objects through a staged chain of strategies: Lifetime, TypeMapping, PreCreation,
    /// Creation, Initialization, PostInitialization. A registration's lifetime is looked up with
    /// the requested key before mapping; creation uses the build key as the strategies leave it.
    /// </summary>
    public class UnityContainer : IUnityContainer
    {
        private readonly UnityContainer _parent;
        private readonly Dictionary<NamedTypeBuildKey, ContainerRegistration> _registrations = new Dictionary<NamedTypeBuildKey, ContainerRegistration>();
        private readonly List<UnityContainerExtension> _extensions = new List<UnityContainerExtension>();
        private readonly List<UnityContainer> _children = new List<UnityContainer>();
        private bool _disposed;

        public UnityContainer() : this(null)
        {
        }

        private UnityContainer(UnityContainer parent)
        {
            _parent = parent;
            Policies = new PolicyList(parent?.Policies);
            Strategies = new StagedStrategyChain(parent?.Strategies);
            Lifetimes = new LifetimeContainer();
            if (parent == null)
            {
                Strategies.Add(new LifetimeStrategy(), UnityBuildStage.Lifetime);
                Strategies.Add(new TypeMappingStrategy(), UnityBuildStage.TypeMapping);
                Strategies.Add(new BuildPlanStrategy(), UnityBuildStage.Creation);
                Policies.SetDefault(typeof(IConstructorSelectorPolicy), new DefaultConstructorSelectorPolicy());
                Policies.SetDefault(typeof(IMethodSelectorPolicy), new DefaultMethodSelectorPolicy());
            }
        }

        internal PolicyList Policies { get; }

        internal StagedStrategyChain Strategies { get; }

        internal LifetimeContainer Lifetimes { get; }

        internal object SyncRoot => _parent?.SyncRoot ?? this;

        public IEnumerable<IContainerRegistration> Registrations
        {
            get
            {
                var own = _registrations.Values.ToList();
                return _parent == null ? own : own.Concat(_parent.Registrations.Where(r => !_registrations.ContainsKey(new NamedTypeBuildKey(r.RegisteredType, r.Name))));
            }
        }

        public IUnityContainer RegisterType(Type from, Type to, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
        {
            var registration = new ContainerRegistration(this, from ?? to, name, to ?? from, lifetimeManager ?? new TransientLifetimeManager());
            foreach (var member in injectionMembers ?? new InjectionMember[0])
            {
                member.AddPolicies(registration);
            }
            _registrations[new NamedTypeBuildKey(registration.RegisteredType, name)] = registration;
            return this;
        }

        public IUnityContainer RegisterInstance(Type type, string name, object instance, LifetimeManager lifetimeManager)
        {
            lifetimeManager.SetValue(instance, Lifetimes);
            _registrations[new NamedTypeBuildKey(type, name)] = new ContainerRegistration(this, type, name, type, lifetimeManager);
            return this;
        }

        public object Resolve(Type type, string name, params ResolverOverride[] resolverOverrides)
        {
            lock (SyncRoot)
            {
                try
                {
                    return new BuilderContext(this, new PolicyList(Policies), resolverOverrides ?? new ResolverOverride[0]).NewBuildUp(type, name);
                }
                catch (Exception exception) when (!(exception is ResolutionFailedException))
                {
                    throw new ResolutionFailedException("Resolution of the dependency failed: " + exception.Message, exception);
                }
            }
        }

        /// <summary>
        /// Resolves every named registration of the type, in this container and its parents.
        /// </summary>
        public IEnumerable<object> ResolveAll(Type type, params ResolverOverride[] resolverOverrides)
        {
            return Registrations.Where(r => r.RegisteredType == type && r.Name != null).Select(r => r.Name).Distinct().ToList().Select(name => Resolve(type, name, resolverOverrides));
        }

        public IUnityContainer AddExtension(UnityContainerExtension extension)
        {
            _extensions.Add(extension);
            extension.InitializeExtension(new ExtensionContext(this, Strategies, Policies));
            return this;
        }

        public object Configure(Type configurationInterface)
        {
            return _extensions.FirstOrDefault(configurationInterface.IsInstanceOfType);
        }

        public bool IsRegistered(Type type, string name)
        {
            return FindRegistration(type, name) != null;
        }

        public IUnityContainer CreateChildContainer()
        {
            var child = new UnityContainer(this);
            _children.Add(child);
            return child;
        }

        internal ContainerRegistration FindRegistration(Type type, string name)
        {
            return _registrations.TryGetValue(new NamedTypeBuildKey(type, name), out var registration) ? registration : _parent?.FindRegistration(type, name);
        }

        /// <summary>
        /// Disposes the child containers, then the objects whose lifetime this container controls,
        /// the latest first.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            foreach (var child in _children.ToList())
            {
                child.Dispose();
            }
            Lifetimes.Dispose();
            _parent?._children.Remove(this);
        }
    }

    public static class UnityContainerExtensions
    {
        public static IUnityContainer RegisterType<T>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            => container.RegisterType(typeof(T), typeof(T), null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<T>(this IUnityContainer container, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            => container.RegisterType(typeof(T), typeof(T), name, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), null, null, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), null, lifetimeManager, injectionMembers);

        /// <summary>
        /// Unlike the other TFrom/TTo overloads here and the matching Unity overload, this one has
        /// no TTo : TFrom constraint, so any pair of types compiles.
        /// </summary>
        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, params InjectionMember[] injectionMembers)
            => container.RegisterType(typeof(TFrom), typeof(TTo), name, null, injectionMembers);

        public static IUnityContainer RegisterType<TFrom, TTo>(this IUnityContainer container, string name, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers) where TTo : TFrom
            => container.RegisterType(typeof(TFrom), typeof(TTo), name, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, params InjectionMember[] injectionMembers)
            => container.RegisterType(from, to, null, null, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, string name, params InjectionMember[] injectionMembers)
            => container.RegisterType(from, to, name, null, injectionMembers);

        public static IUnityContainer RegisterType(this IUnityContainer container, Type from, Type to, LifetimeManager lifetimeManager, params InjectionMember[] injectionMembers)
            => container.RegisterType(from, to, null, lifetimeManager, injectionMembers);

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, TInterface instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(typeof(TInterface), null, instance, lifetimeManager);

        public static IUnityContainer RegisterInstance<TInterface>(this IUnityContainer container, string name, TInterface instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(typeof(TInterface), name, instance, lifetimeManager);

        public static IUnityContainer RegisterInstance(this IUnityContainer container, Type type, object instance, LifetimeManager lifetimeManager)
            => container.RegisterInstance(type, null, instance, lifetimeManager);

        public static T Resolve<T>(this IUnityContainer container, params ResolverOverride[] overrides)
            => (T)container.Resolve(typeof(T), null, overrides);

        public static T Resolve<T>(this IUnityContainer container, string name, params ResolverOverride[] overrides)
            => (T)container.Resolve(typeof(T), name, overrides);

        public static object Resolve(this IUnityContainer container, Type type, params ResolverOverride[] overrides)
            => container.Resolve(type, null, overrides);

        public static IEnumerable<T> ResolveAll<T>(this IUnityContainer container, params ResolverOverride[] overrides)
            => container.ResolveAll(typeof(T), overrides).Cast<T>();

        /// <summary>
        /// The container's extension that is a <typeparamref name="TConfigurator"/>, or null.
        /// </summary>
        public static TConfigurator Configure<TConfigurator>(this IUnityContainer container)
            => (TConfigurator)container.Configure(typeof(TConfigurator));

        public static bool IsRegistered<T>(this IUnityContainer container)
            => container.IsRegistered(typeof(T), null);

        public static bool IsRegistered<T>(this IUnityContainer container, string name)
            => container.IsRegistered(typeof(T), name);
    }
}

namespace Unity.Exceptions
{
    /// <summary>
    /// Thrown by every failed Resolve, with the original error inside.
    /// </summary>
    public class ResolutionFailedException : Exception
    {
        /// <summary>
        /// This stub keeps only the message and the inner exception, while Unity's
        /// ResolutionFailedException also reports the requested type and name through TypeRequested
        /// and NameRequested.
        /// </summary>
        public ResolutionFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

namespace Unity.Extension
{
    public interface IUnityContainerExtensionConfigurator
    {
    }

    public abstract class UnityContainerExtension : IUnityContainerExtensionConfigurator
    {
        public IUnityContainer Container { get; private set; }

        protected ExtensionContext Context { get; private set; }

        public void InitializeExtension(ExtensionContext context)
        {
            Context = context;
            Container = context.Container;
            Initialize();
        }

        protected abstract void Initialize();
    }

    /// <summary>
    /// What an extension reaches of its container: the strategy chain and the persistent policies.
    /// </summary>
    public class ExtensionContext
    {
        /// <summary>
        /// This context gives only the container, the strategy chain and the policies, while
        /// Unity's ExtensionContext also offers the lifetime container and events raised on
        /// registration and on child container creation.
        /// </summary>
        internal ExtensionContext(IUnityContainer container, Strategy.IStagedStrategyChain<BuilderStrategy, UnityBuildStage> strategies, IPolicyList policies)
        {
            Container = container;
            Strategies = strategies;
            Policies = policies;
        }

        public IUnityContainer Container { get; }

        public Strategy.IStagedStrategyChain<BuilderStrategy, UnityBuildStage> Strategies { get; }

        public IPolicyList Policies { get; }
    }
}
