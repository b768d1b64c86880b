/*
 * Adapts a Unity container to the library's IDependencyInjectionContainer abstraction. Most
 * registrations forward to Unity with a chosen lifetime manager:
 * ContainerControlledLifetimeManager for singletons and ExternallyControlledLifetimeManager for
 * objects the caller owns. Factory registrations hand the wrapper itself to the caller's factory.
 * Features such as attribute-based dependencies, deferred injection, interception and the array
 * rule are Unity extensions, created on first use and reused afterwards. Resolve calls turn Unity
 * resolution failures into the library's own exception, and child wrappers use Unity child
 * containers while coordinating disposal with their parent through the _disposing flag.
 */
using Norlebex.General.IoC.DeferredInjection;
using Norlebex.General.IoC.ExternalLookup;
using Norlebex.General.IoC.Interception;
using Norlebex.General.IoC.Resolving;
using Norlebex.General.IoC.Unity.AttributeBasedDependency;
using Norlebex.General.IoC.Unity.DeferredInjection;
using Norlebex.General.IoC.Unity.Interception;
using Norlebex.General.IoC.Unity.Internal;
using Norlebex.General.IoC.Unity.Lifetime;
using Norlebex.General.IoC.Unity.NamedInitialization;
using Norlebex.General.IoC.Unity.ResolveAsArrayRule;
using global::Unity;
using global::Unity.Exceptions;
using global::Unity.Extension;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Norlebex.General.IoC.NamedInitialization;
using global::Unity.Injection;
using global::Unity.Interception;
using global::Unity.Interception.ContainerIntegration;
using global::Unity.Interception.Interceptors.InstanceInterceptors.InterfaceInterception;
using global::Unity.Interception.Interceptors.InstanceInterceptors.TransparentProxyInterception;
using global::Unity.Interception.PolicyInjection.MatchingRules;
using global::Unity.Interception.PolicyInjection.Pipeline;
using global::Unity.Lifetime;
using global::Unity.Registration;

namespace Norlebex.General.IoC.Unity
{
    /// <summary>
    /// Makes the debugger step over this class's members, so stepping goes straight from caller
    /// code into resolved objects.
    /// </summary>
    [DebuggerStepThrough]
    internal sealed class UnityBasedDependencyInjectionContainer : IDependencyInjectionContainer
    {
        private readonly IUnityContainer _container;
        /// <summary>
        /// Set once by Dispose and never reset; children read their parent's flag to decide whether
        /// to dispose their own Unity container.
        /// </summary>
        private bool _disposing;

        /// <summary>
        /// Null for a root wrapper; a child wrapper sets it after the shared constructor has run.
        /// </summary>
        private readonly UnityBasedDependencyInjectionContainer _parentContainerOrNull;

        /// <summary>
        /// The wrapped container is taken as given; a root built by the factory owns a fresh Unity
        /// container.
        /// </summary>
        public UnityBasedDependencyInjectionContainer(IUnityContainer container)
        {
            _container = container;

            // The wrapper registers itself under the abstraction and under its own type, so
            // constructor injection and the factory lambdas below receive this wrapper. The
            // externally controlled lifetime keeps Unity from disposing the wrapper when the Unity
            // container is disposed.
            _container.RegisterInstance<IDependencyInjectionContainer>(
                this, new ExternallyControlledLifetimeManager());
            _container.RegisterInstance(this, new ExternallyControlledLifetimeManager());
            _disposing = false;
        }

        /// <summary>
        /// Goes through the public constructor with a Unity child container, so the child wrapper
        /// registers itself in the child. Resolving IDependencyInjectionContainer from the child
        /// then yields the child wrapper, while other lookups still fall back to the parent's
        /// registrations.
        /// </summary>
        private UnityBasedDependencyInjectionContainer(UnityBasedDependencyInjectionContainer parentContainer)
            : this(parentContainer._container.CreateChildContainer())
        {
            _parentContainerOrNull = parentContainer;
        }

        /// <summary>
        /// Null for a root container.
        /// </summary>
        public IDependencyInjectionContainer Parent => _parentContainerOrNull;

        /// <summary>
        /// Exposes the Unity container to other code in this assembly, for example to list
        /// singleton registrations.
        /// </summary>
        internal IUnityContainer WrappedContainer => _container;

        public IDependencyInjectionContainer CreateChildContainer()
            => new UnityBasedDependencyInjectionContainer(this);

        /// <summary>
        /// Every Resolve overload runs its Unity call through WrappedResolve, so callers only ever
        /// see the library's ResolutionFailedException.
        /// </summary>
        public object Resolve(Type type)
            => WrappedResolve(() => _container.Resolve(type));

        public T Resolve<T>() => WrappedResolve(() => _container.Resolve<T>());

        public object Resolve(Type type, string name)
            => WrappedResolve(() => _container.Resolve(type, name));

        public T Resolve<T>(string name)
            => WrappedResolve(() => _container.Resolve<T>(name));

        /// <summary>
        /// Library overrides are converted with ToUnity before they reach Unity.
        /// </summary>
        public object Resolve(Type type, params ResolverOverride[] resolverOverrides)
            => WrappedResolve(() => _container.Resolve(type, resolverOverrides.ToUnity()));

        public T Resolve<T>(params ResolverOverride[] resolverOverrides)
            => WrappedResolve(() => _container.Resolve<T>(resolverOverrides.ToUnity()));

        public object Resolve(Type type, string name, params ResolverOverride[] resolverOverrides)
            => WrappedResolve(() => _container.Resolve(type, name, resolverOverrides.ToUnity()));

        public T Resolve<T>(string name, params ResolverOverride[] resolverOverrides)
            => WrappedResolve(() => _container.Resolve<T>(name, resolverOverrides.ToUnity()));

        /// <summary>
        /// Translates failures the same way WrappedResolve does, but builds a list first.
        /// </summary>
        public IEnumerable<T> ResolveAll<T>()
        {
            try
            {
                // ToList enumerates inside the try, so a failure during enumeration is translated
                // here rather than escaping later at the caller.
                return _container.ResolveAll<T>().ToList();
            }
            catch (global::Unity.Exceptions.ResolutionFailedException ex)
            {
                throw new ResolutionFailedException(ex);
            }
        }

        public bool IsRegistered<T>()
            => _container.IsRegistered<T>();

        public bool IsRegistered<T>(string name)
            => _container.IsRegistered<T>(name);
        
        /// <summary>
        /// Registers TTo as a singleton and pins the constructor Unity uses by the given parameter
        /// types and names.
        /// </summary>
        public void RegisterSingleton<TFrom, TTo>(
            params ParameterDependency[] parameterDependencies)
            where TTo : TFrom
        {
            // One ResolvedParameter per dependency, in the given order. For example (ILogger,
            // null) and (IStore, "main") select a constructor taking ILogger then IStore, and
            // resolve the store under "main". An empty array selects the parameterless
            // constructor.
            var constructor = new InjectionConstructor(
                parameterDependencies.Select(ToResolvedParameter).ToArray());

            _container.RegisterType<TFrom, TTo>(
                new ContainerControlledLifetimeManager(), constructor);
        }

        public void RegisterSingleton<TTo>()
            => _container.RegisterSingleton<TTo>();

        public void RegisterSingleton<TTo>(string name)
            => _container.RegisterSingleton<TTo>(name);

        public void RegisterSingleton<TFrom, TTo>()
            where TTo : TFrom
            => _container.RegisterSingleton<TFrom, TTo>();

        public void RegisterSingleton(Type from, Type to)
            => _container.RegisterSingleton(from, to);
        
        public void RegisterSingleton(Type from, Type to, string name)
            => _container.RegisterSingleton(from, to, name);

        public void RegisterSingleton<TFrom, TTo>(string name)
            where TTo : TFrom
            => _container.RegisterSingleton<TFrom, TTo>(name);

        /// <summary>
        /// Wraps the action in SynchronousPostInitializeAction. The Unity extension passes that
        /// action's DispatchPostAction to ExtendedContainerControlledLifetimeManager, so the action
        /// runs on the calling thread.
        /// </summary>
        public void RegisterSingleton<TTo>(Action<TTo> initializeAction)
            => _container.RegisterSingleton(
                new SynchronousPostInitializeAction<TTo>(initializeAction));

        public void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeAction)
            where TTo : TFrom
            => _container.RegisterSingleton<TFrom, TTo>(
                new SynchronousPostInitializeAction<TTo>(initializeAction));

        public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeAction)
            where TTo : TFrom
            => _container.RegisterSingleton<TFrom, TTo>(
                name, new SynchronousPostInitializeAction<TTo>(initializeAction));

        /// <summary>
        /// The factory runs once under the container-controlled lifetime. It is given the
        /// IDependencyInjectionContainer resolved from the Unity container doing the build, which
        /// is the wrapper registered in the constructor.
        /// </summary>
        public void RegisterSingleton<TTo>(Func<IDependencyInjectionContainer, TTo> factoryMethod)
            => _container.RegisterType<TTo>(new ContainerControlledLifetimeManager(),
                new InjectionFactory(
                    c => factoryMethod(c.Resolve<IDependencyInjectionContainer>())));

        public void RegisterSingleton<TTo>(string name,
            Func<IDependencyInjectionContainer, TTo> factoryMethod)
            => _container.RegisterType<TTo>(name, new ContainerControlledLifetimeManager(),
                new InjectionFactory(
                    c => factoryMethod(c.Resolve<IDependencyInjectionContainer>())));

        /// <summary>
        /// Container-controlled instances are disposed by Unity when the container is disposed; the
        /// externally controlled variants below leave disposal to the caller.
        /// </summary>
        public void RegisterSingletonInstance<TTo>(TTo instance)
            => _container.RegisterInstance(instance, new ContainerControlledLifetimeManager());

        public void RegisterSingletonInstance(Type type, object instance)
            => _container.RegisterInstance(type, instance, new ContainerControlledLifetimeManager());

        public void RegisterSingletonInstance<TTo>(string name, TTo instance)
            => _container.RegisterInstance(name, instance, new ContainerControlledLifetimeManager());

        /// <summary>
        /// Unity does not hold on to the created object, so the factory may run again on later
        /// resolves once an earlier instance is no longer referenced elsewhere.
        /// </summary>
        public void RegisterExternallyCreatedAndControlled<T>(Func<IDependencyInjectionContainer, T> factoryMethod)
            => _container.RegisterType<T>(new ExternallyControlledLifetimeManager(),
                new InjectionFactory(
                    c => factoryMethod(c.Resolve<IDependencyInjectionContainer>())));

        public void RegisterExternallyControlledInstance<T>(T instance)
            => _container.RegisterInstance(instance, new ExternallyControlledLifetimeManager());

        public void RegisterExternallyControlledInstance(Type type, object instance)
            => _container.RegisterInstance(type, instance, new ExternallyControlledLifetimeManager());

        public void RegisterExternallyControlledInstance<T>(string name, T instance)
            => _container.RegisterInstance(name, instance, new ExternallyControlledLifetimeManager());

        public void RegisterType<TFrom, TTo>()
            where TTo : TFrom
            => _container.RegisterType<TFrom, TTo>();

        public void RegisterType(Type from, Type to)
            => _container.RegisterType(from, to);

        public void RegisterType<TFrom, TTo>(string name)
            where TTo : TFrom
            => _container.RegisterType<TFrom, TTo>(name);

        public void RegisterType(Type from, Type to, string name)
            => _container.RegisterType(from,to, name);

        /// <summary>
        /// GetOrCreateExtension makes repeated calls add handlers and providers to the same
        /// extension instance instead of stacking extensions.
        /// </summary>
        public void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler)
            => GetOrCreateExtension<IDeferredMethodInjectionConfiguration,
                DeferredMethodInjectionExtension>().RegisterDeferredMethodInjectionHandler(
                    injectionHandler);

        public void RegisterDeferredInitializedAttribute<T>(
            Func<T, string> initializeMethodNameCallback) where T : Attribute
            => GetOrCreateExtension<IDeferredMethodInjectionConfiguration,
                DeferredMethodInjectionExtension>().RegisterMethodInfoProvider(
                    new DeferredInjectionAttributeBasedInjectionMethodInfoProvider<T>(
                        initializeMethodNameCallback));

        public void RegisterNamedDependencyAttribute<T>(Func<T, string> dependencyNameCallback)
            where T : Attribute
            => GetOrCreateExtension<IAttributeBasedDependencyConfiguration,
                AttributeBasedDependencyExtension>().RegisterPolicyProvider(
                    new NamedDependencyAttributeBasedDependencyResolverPolicyProvider<T>(
                        dependencyNameCallback));

        public void RegisterTypeBasedDependencyAttribute<T>(
            Func<T, Type, string> dependencyNameCallback) where T : Attribute
            => GetOrCreateExtension<IAttributeBasedDependencyConfiguration,
                AttributeBasedDependencyExtension>().RegisterPolicyProvider(
                    new DeclaringTypeNameBasedDependencyResolverPolicyProvider<T>(
                        dependencyNameCallback));

        public void RegisterNamedInitializationMapping<TSource, TTarget>()
            where TSource : class where TTarget : TSource, INamedInitialization
            => GetOrCreateExtension<INamedInitializationConfiguration,
                NamedInitializationExtension>().RegisterTypeMapping<TSource, TTarget>();
        
        /// <summary>
        /// The Interception extension acts as both the configurator type and the implementation
        /// type. Calling this for several targets reuses one extension.
        /// </summary>
        public void EnableTransparentProxyInterception<TTarget>() where TTarget : class
            => GetOrCreateExtension<global::Unity.Interception.ContainerIntegration.Interception,
                    global::Unity.Interception.ContainerIntegration.Interception>()
                .SetDefaultInterceptorFor<TTarget>(
                    new TransparentProxyInterceptor());

        public void EnableInterfaceInterception<TTarget>() where TTarget : class
            => GetOrCreateExtension<global::Unity.Interception.ContainerIntegration.Interception,
                    global::Unity.Interception.ContainerIntegration.Interception>()
                .SetDefaultInterceptorFor<TTarget>(
                    new InterfaceInterceptor());

        /// <summary>
        /// Each call adds a separate interception policy built around the given handler instance.
        /// </summary>
        public void AddInterceptionHandler(
            IInterceptionHandler interceptionHandler)
        {
            // A fresh GUID keeps policy names unique, so calling this again never replaces an
            // earlier policy.
            var policyName = Guid.NewGuid().ToString();

            // The one adapter serves as both the call handler and the matching rule, so the
            // handler decides which calls it intercepts.
            var adapter = new InterceptionHandlerAdapter(interceptionHandler);

                var interception = GetOrCreateExtension<global::Unity.Interception.ContainerIntegration.Interception,
                    global::Unity.Interception.ContainerIntegration.Interception>();

                interception
                    .AddPolicy(policyName)
                    .AddCallHandler(adapter)
                    .AddMatchingRule(adapter);
        }

        /// <summary>
        /// Like AddInterceptionHandler, but the handler is built by the container, so its own
        /// dependencies are injected.
        /// </summary>
        public void RegisterInterceptionHandler<TInterceptionHandler>()
            where TInterceptionHandler : class, IInterceptionHandler
        {
            var policyName = Guid.NewGuid().ToString();

            // All four registrations share the GUID name, which ties the handler, its adapter and
            // the policy together.
            _container.RegisterSingleton<IInterceptionHandler, TInterceptionHandler>(policyName);
            // The adapter is a named singleton constructed with the handler registered under the
            // same name.
            _container.RegisterType<InterceptionHandlerAdapter>(policyName,
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(new ResolvedParameter<IInterceptionHandler>(policyName)));
            // Both mappings point at the adapter under the same name, so the call handler and the
            // matching rule resolve to the one singleton adapter.
            _container.RegisterType<ICallHandler, InterceptionHandlerAdapter>(policyName);
            _container.RegisterType<IMatchingRule, InterceptionHandlerAdapter>(policyName);

            var interception = GetOrCreateExtension<global::Unity.Interception.ContainerIntegration.Interception,
                global::Unity.Interception.ContainerIntegration.Interception>();
            // The policy refers to the call handler and the matching rule by name, and Unity
            // resolves them from the registrations above.
            interception
                .AddPolicy(policyName)
                .AddCallHandler(policyName)
                .AddMatchingRule(policyName);
        }

        /// <summary>
        /// Adds a new extension on every call instead of reusing one, so each lookup gets its own
        /// extension.
        /// </summary>
        public void RegisterExternalLookup(IExternalLookup externalLookup)
            => _container.AddExtension(new ExternalLookupExtension(externalLookup));

        /// <summary>
        /// Makes every unnamed resolve of a type assignable to T that is not an array throw
        /// ResolutionFailedException; named resolves are not checked. The returned configurator is
        /// discarded, and the get-or-create step adds the strategy only once per T.
        /// </summary>
        public void EnableRuleAlwaysResolveAsArray<T>()
            => GetOrCreateExtension<IResolveAsArrayRuleExtension<T>,
                ResolveAsArrayRuleExtension<T>>();

        /// <summary>
        /// Idempotent: the flag is set before any disposal work, so a repeated call returns at
        /// once. A root disposes its Unity container; a child disposes its Unity child container
        /// only when the parent has not started disposing.
        /// </summary>
        public void Dispose()
        {
            if (_disposing)
            {
                return;
            }
            else
            {
                _disposing = true;
                if (_parentContainerOrNull == null)
                {
                    NonIdempotentDisposeRoot();
                }
                else
                {
                    NonIdempotentDisposeChild();
                }
            }
        }

        private void NonIdempotentDisposeRoot()
        {
            _container.Dispose();
        }

        private void NonIdempotentDisposeChild()
        {
            // When the parent is already disposing, the child's Unity container is left untouched.
            if (_parentContainerOrNull._disposing)
            {
                return;
            }
            else
            {
                NonIdempotentDisposeChildIfParentNotDisposing();
            }
        }

        private void NonIdempotentDisposeChildIfParentNotDisposing()
        {
            _container.Dispose();
        }

        /// <summary>
        /// Returns the configurator already registered under TConfig, or creates, adds and returns
        /// a new TImplementation. This keeps at most one such extension per configurator type in
        /// this Unity container.
        /// </summary>
        private TConfig GetOrCreateExtension<TConfig, TImplementation>()
            where TConfig : class, IUnityContainerExtensionConfigurator
            where TImplementation : UnityContainerExtension, TConfig, new()
        {
            // Configure returns null when no extension provides TConfig; that null is the signal
            // to create one.
            var configurator = _container.Configure<TConfig>();

            if (configurator != null)
            {
                return configurator;
            }
            else
            {
                var extension = new TImplementation();
                _container.AddExtension(extension);

                return extension;
            }
        }

        /// <summary>
        /// Catches only Unity's ResolutionFailedException and wraps it in a new
        /// ResolutionFailedException; any other exception passes through unchanged.
        /// </summary>
        private static T WrappedResolve<T>(Func<T> resolveCallback)
        {
            try
            {
                return resolveCallback();
            }
            catch (global::Unity.Exceptions.ResolutionFailedException ex)
            {
                throw new ResolutionFailedException(ex);
            }
        }

        private static object ToResolvedParameter(
            ParameterDependency parameterDependency)
        {
            // Only null selects the unnamed registration; any other name, including an empty one,
            // gives a named ResolvedParameter.
            return parameterDependency.InstanceName == null
                ? new ResolvedParameter(parameterDependency.ParameterType)
                : new ResolvedParameter(parameterDependency.ParameterType, parameterDependency.InstanceName);
        }
    }
}
