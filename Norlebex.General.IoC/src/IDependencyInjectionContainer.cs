using System;
using System.Collections.Generic;
using Norlebex.General.IoC.DeferredInjection;
using Norlebex.General.IoC.ExternalLookup;
using Norlebex.General.IoC.Interception;
using Norlebex.General.IoC.NamedInitialization;
using Norlebex.General.IoC.Resolving;

namespace Norlebex.General.IoC
{
    /// <summary>
    /// Interface for the dependency injection container.
    /// </summary>
    public interface IDependencyInjectionContainer : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the parent of the current container.
        /// </summary>
        IDependencyInjectionContainer Parent { get; }

        #endregion

        #region Container management

        /// <summary>
        /// Creates a child container of the current container.
        /// </summary>
        IDependencyInjectionContainer CreateChildContainer();

        #endregion

        #region Component resolution (aka Get Dependency)

        /// <summary>
        /// Gets a dependency of a component from the container.
        /// </summary>
        object Resolve(Type type);

        /// <summary>
        /// Gets a dependency of a component from the container.
        /// </summary>
        T Resolve<T>();

        /// <summary>
        /// Gets a dependency of a component from the container by name.
        /// </summary>
        object Resolve(Type type, string name);

        /// <summary>
        /// Gets a dependency of a component from the container.
        /// </summary>
        T Resolve<T>(string name);

        /// <summary>
        /// Gets a dependency of a component from the container with properly initialized override parameters.
        /// </summary>
        object Resolve(Type type, params ResolverOverride[] resolverOverrides);

        /// <summary>
        /// Gets a dependency of a component from the container with properly initialized override parameters.
        /// </summary>
        T Resolve<T>(params ResolverOverride[] resolverOverrides);

        /// <summary>
        /// Gets a dependency of a component from the container by name with properly initialized override parameters.
        /// </summary>
        object Resolve(Type type, string name, params ResolverOverride[] resolverOverrides);

        /// <summary>
        /// Gets a dependency of a component from the container by name with properly initialized override parameters.
        /// </summary>
        T Resolve<T>(string name, params ResolverOverride[] resolverOverrides);

        /// <summary>
        /// Get all dependency objects that match the depending type within the container.
        /// </summary>
        IEnumerable<T> ResolveAll<T>();

        #endregion

        #region Component registration checking

        /// <summary>
        /// Check whether a dependency component is already registered in the container.
        /// </summary>
        bool IsRegistered<T>();

        /// <summary>
        /// Check whether a dependency component is already registered in the container.
        /// </summary>
        bool IsRegistered<T>(string name);

        #endregion

        #region Component registration (aka Injection of Dependency)

        #region Singleton manage with container

        /// <summary>
        /// Inject a singleton dependency component into the container with injection parameters.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>(params ParameterDependency[] parameterDependencies) where TTo : TFrom;

        /// <summary>
        /// Inject a singleton type dependency into the container.
        /// </summary>
        void RegisterSingleton<TTo>();

        /// <summary>
        /// Inject a singleton type dependency into the container by name.
        /// </summary>
        void RegisterSingleton<TTo>(string name);

        /// <summary>
        /// Inject a singleton dependency component into the container.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// Inject a singleton dependency component into the container.
        /// </summary>
        void RegisterSingleton(Type from, Type to);

        /// <summary>
        /// Inject a singleton dependency component into the container with a name.
        /// </summary>
        void RegisterSingleton(Type from, Type to, string name);

        /// <summary>
        /// Inject a singleton dependency component into the container by name.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>(string name) where TTo : TFrom;

        /// <summary>
        /// Inject a singleton type dependency into the container with the initialization action.
        /// </summary>
        void RegisterSingleton<TTo>(Action<TTo> initializeAction);

        /// <summary>
        /// Inject a singleton dependency component into the container with the initialization action.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeAction) where TTo : TFrom;

        /// <summary>
        /// Inject a singleton dependency component into the container by name with the initialization action.
        /// </summary>
        void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeAction) where TTo : TFrom;

        /// <summary>
        /// Inject a singleton type dependency component into the container with the factory method.
        /// </summary>
        void RegisterSingleton<TTo>(Func<IDependencyInjectionContainer, TTo> factoryMethod);

        /// <summary>
        /// Inject a singleton type dependency component into the container by the name with the factory method.
        /// </summary>
        void RegisterSingleton<TTo>(string name, Func<IDependencyInjectionContainer, TTo> factoryMethod);

        #endregion

        #region Singleton manage with external instances

        /// <summary>
        /// Inject a single instance of a dependency object. The lifetime of the instance is externally controlled (not by
        /// the container).
        /// </summary>
        void RegisterSingletonInstance<TTo>(TTo instance);

        /// <summary>
        /// Inject a single instance of a dependency object. The lifetime of the instance is externally controlled (not by
        /// the container).
        /// </summary>
        void RegisterSingletonInstance(Type type, object instance);

        /// <summary>
        /// Inject a single instance of a dependency object with a name. The lifetime of the instance is externally
        /// controlled (not by the container).
        /// </summary>
        void RegisterSingletonInstance<TTo>(string name, TTo instance);

        #endregion

        #region Custom created objects manage

        /// <summary>
        /// Inject and manage the type instance creation (e.g. object pool) within this container.
        /// The instance is not a singleton and is externally managed but this container will take over the responsibility for
        /// disposal.
        /// </summary>
        void RegisterExternallyCreatedAndControlled<T>(Func<IDependencyInjectionContainer, T> factoryMethod);

        #endregion

        #region Instance created externally lifetime manage

        /// <summary>
        /// Inject an instance that is created with all required dependencies injected within it already. The lifetime is
        /// externally controlled.
        /// </summary>
        void RegisterExternallyControlledInstance<T>(T instance);

        /// <summary>
        /// Inject an instance that is created with all required dependencies injected within it already. The lifetime is
        /// externally controlled.
        /// </summary>
        void RegisterExternallyControlledInstance(Type type, object instance);

        /// <summary>
        /// Inject an instance that is created with all required dependencies injected within it already. The lifetime is
        /// externally controlled.
        /// </summary>
        void RegisterExternallyControlledInstance<T>(string name, T instance);

        #endregion

        #region Transient objects Lifetime management by container

        /// <summary>
        /// Injects a type as a dependency component.
        /// All resolving of a certain type will result in a newly activated instance, resulting in a bigger memory consumption
        /// and more time needed for instantiation.
        /// </summary>
        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        /// <summary>
        /// Injects a type as a dependency component.
        /// All resolving of a certain type will result in a newly activated instance, resulting in a bigger memory consumption
        /// and more time needed for instantiation.
        /// </summary>
        void RegisterType<TFrom, TTo>(string name) where TTo : TFrom;

        /// <summary>
        /// Injects a type as a dependency component.
        /// All resolving of a certain type will result in a newly activated instance, resulting in a bigger memory consumption
        /// and more time needed for instantiation.
        /// </summary>
        void RegisterType(Type from, Type to);

        /// <summary>
        /// Injects a type as a dependency component with a name.
        /// All resolving of a certain type will result in a newly activated instance, resulting in a bigger memory consumption
        /// and more time needed for instantiation.
        /// </summary>
        void RegisterType(Type from, Type to, string name);

        #endregion

        #region Deferred injection

        /// <summary>
        /// Registers a custom deferred method injection handler. This method will be called for classes whose injected methods
        /// have been resolved by the container or when a method with an attached injection attribute has been injected
        /// manually.
        /// </summary>
        void RegisterDeferredMethodInjectionHandler(IDeferredMethodInjectionHandler injectionHandler);

        #endregion

        #region Attribute based dependency injection
        /// <summary>
        /// Registers a custom attribute that names the method to be called for deferred initialization.
        /// </summary>
        void RegisterDeferredInitializedAttribute<T>(Func<T, string> initializeMethodNameCallback) where T : Attribute;
        /// <summary>
        /// Register a custom attribute that is used for injecting a named dependency into the container.
        /// </summary>
        void RegisterNamedDependencyAttribute<T>(Func<T, string> dependencyNameCallback) where T : Attribute;
        /// <summary>
        /// Register a custom attribute that is used for injecting a dependency into the container, the injected object will be
        /// provided with a type parameter.
        /// </summary>
        void RegisterTypeBasedDependencyAttribute<T>(Func<T, Type, string> dependencyNameCallback) where T : Attribute;
        #endregion

        #region Named initialize

        /// <summary>
        /// Registers a type mapping for initializing a named dependency.
        /// </summary>
        void RegisterNamedInitializationMapping<TSource, TTarget>()
            where TSource : class
            where TTarget : INamedInitialization, TSource;

        #endregion

        #region Transparent proxy interception

        /// <summary>
        /// Enables transparent proxy interception for a registered type.
        /// </summary>
        void EnableTransparentProxyInterception<TTarget>() where TTarget : class;

        /// <summary>
        /// Enables interface interception for a given target type.
        /// </summary>
        void EnableInterfaceInterception<TTarget>() where TTarget : class;

        /// <summary>
        /// Registers an interceptor for already registered interceptable interfaces.
        /// </summary>
        void AddInterceptionHandler(IInterceptionHandler interceptionHandler);

        /// <summary>
        /// Registers an interceptor for already registered interceptable interfaces.
        /// </summary>
        void RegisterInterceptionHandler<TInterceptionHandler>() where TInterceptionHandler : class, IInterceptionHandler;
        #endregion

        #region External lookup
        /// <summary>
        /// Adds a global external lookup. Whenever an interface registration cannot be found
        /// within this container, the external lookup will be directed to resolve the interface.
        /// </summary>
        void RegisterExternalLookup(IExternalLookup externalLookup);
        #endregion

        #endregion

        #region Policy registration
        /// <summary>
        /// Registers a policy for resolving instances of a type. When resolving instances of the
        /// specified type, the container will always return them as an array, regardless
        /// of whether there was only one registered instance or multiple ones.
        /// </summary>
        void EnableRuleAlwaysResolveAsArray<T>();
        #endregion
    }
}
