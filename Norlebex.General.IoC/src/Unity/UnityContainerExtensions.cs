using Norlebex.General.IoC.Unity.Lifetime;
using global::Unity;
using global::Unity.Lifetime;
using global::Unity.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using Norlebex.General.IoC.Unity.Internal;

namespace Norlebex.General.IoC.Unity
{
    /// <summary>
    /// Unity-level helpers. Plain singleton overloads use container-controlled lifetime; overloads
    /// taking a post-initialize action use the extended lifetime manager that invokes it.
    /// </summary>
    public static class UnityContainerExtensions
    {
        /// <summary>
        /// Register TFrom as singleton in the given container.
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <param name="container">The target container.</param>
        public static void RegisterSingleton<TFrom>(this IUnityContainer container)
        {
            container.RegisterType<TFrom>(new ContainerControlledLifetimeManager());
        }
        
        /// <summary>
        /// Register TFrom as singleton for the given name in the given container.
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <param name="container">The target container.</param>
        /// <param name="name">The registration name.</param>
        public static void RegisterSingleton<TFrom>(this IUnityContainer container, string name)
        {
            container.RegisterType<TFrom>(name, new ContainerControlledLifetimeManager());
        }
        
        /// <summary>
        /// Register TTo as singleton from TFrom in the given container.
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <typeparam name="TTo">To type reference.</typeparam>
        /// <param name="container">The target container.</param>
        public static void RegisterSingleton<TFrom, TTo>(this IUnityContainer container)
            where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(new ContainerControlledLifetimeManager());
        }

        public static void RegisterSingleton(this IUnityContainer container, Type typeFrom, Type typeTo)
        {
            container.RegisterType(typeFrom, typeTo, new ContainerControlledLifetimeManager());
        }
        
        public static void RegisterSingleton(this IUnityContainer container, Type typeFrom, Type typeTo, string name)
        {
            container.RegisterType(typeFrom, typeTo, name, new ContainerControlledLifetimeManager());
        }
        
        /// <summary>
        /// Register TTo as singleton for the given name from TFrom in the given container.
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <typeparam name="TTo">To type reference.</typeparam>
        /// <param name="container">The target container.</param>
        /// <param name="name">The registration name.</param>
        public static void RegisterSingleton<TFrom, TTo>(this IUnityContainer container, string name)
            where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(name, new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Register TFrom as singleton in the given container, with given post initialize action.
        /// <remarks>For more information see <see cref="PostInitializeAction{TObject}"/>.</remarks>
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <param name="container">The target container.</param>
        /// <param name="postInitializeAction">Post initialize action to dispatch for type TFrom.</param>
        public static void RegisterSingleton<TFrom>(
            this IUnityContainer container, PostInitializeAction<TFrom> postInitializeAction)
        {
            // The action is passed as a method group, so the dispatch strategy of the given
            // subclass decides how it runs.
            container.RegisterType<TFrom>(
                new ExtendedContainerControlledLifetimeManager<TFrom>(
                    postInitializeAction.DispatchPostAction));
        }

        /// <summary>
        /// Register TTo as singleton from TFrom in the given container, with given post initialize action.
        /// <remarks>For more information see <see cref="PostInitializeAction{TObject}"/>.</remarks>
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <typeparam name="TTo">To type reference.</typeparam>
        /// <param name="container">The target container.</param>
        /// <param name="postInitializeAction">Post initialize action to dispatch for type TTo.</param>
        public static void RegisterSingleton<TFrom, TTo>(
            this IUnityContainer container, PostInitializeAction<TTo> postInitializeAction)
            where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(
                new ExtendedContainerControlledLifetimeManager<TTo>(
                    postInitializeAction.DispatchPostAction));
        }

        /// <summary>
        /// Register TFrom for the given name as singleton in the given container, with
        /// given post initialize action.
        /// <remarks>For more information see <see cref="PostInitializeAction{TObject}"/>.</remarks>
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <param name="container">The target container.</param>
        /// <param name="name">The registration name.</param>
        /// <param name="postInitializeAction">Post initialize action to dispatch for type TFrom.</param>
        public static void RegisterSingleton<TFrom>(
            this IUnityContainer container, string name, PostInitializeAction<TFrom> postInitializeAction)
        {
            container.RegisterType<TFrom>(name,
                new ExtendedContainerControlledLifetimeManager<TFrom>(
                    postInitializeAction.DispatchPostAction));
        }

        /// <summary>
        /// Register TTo for the given name as singleton from TFrom in the given container, with
        /// given post initialize action.
        /// </summary>
        /// <typeparam name="TFrom">From type reference.</typeparam>
        /// <typeparam name="TTo">To type reference.</typeparam>
        /// <param name="container">The target container.</param>
        /// <param name="name">The registration name.</param>
        /// <param name="postInitializeAction">Post initialize action to dispatch for type TTo.</param>
        public static void RegisterSingleton<TFrom, TTo>(
            this IUnityContainer container,
            string name, PostInitializeAction<TTo> postInitializeAction)
            where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(name,
                new ExtendedContainerControlledLifetimeManager<TTo>(
                    postInitializeAction.DispatchPostAction));
        }

        /// <summary>
        /// Gets all the singleton type registration from given container.
        /// </summary>
        /// <param name="container">The target container to get singleton type registrations for.</param>
        /// <returns>An enumerable of singleton registrations.</returns>
        /// <exception cref="NotSupportedException">In case the given container is not based on UnityContainer.</exception>
        public static IEnumerable<SingletonRegistration> GetSingletonRegistrations(
            this IDependencyInjectionContainer container)
        {
            // Only the Unity-based wrapper exposes its registrations; any other implementation is
            // rejected.
            if (!(container is UnityBasedDependencyInjectionContainer unityBasedContainer))
            {
                throw new NotSupportedException("Underlying container is not Unity based!");
            }

            // This lists registrations visible from the wrapped container, possibly including ones
            // inherited from parents.
            foreach (var dependencyInjectionContainerRegistration
                in unityBasedContainer.WrappedContainer.Registrations)
            {
                var registration =
                    (ContainerRegistration) dependencyInjectionContainerRegistration;
                // Accepts either a direct instance of the singleton managers or one whose
                // LifetimeType reports them; the extended manager that runs post actions may be
                // caught only by the second form.
                if (registration.LifetimeManager is SingletonLifetimeManager
                    || registration.LifetimeManager.LifetimeType
                    == typeof(SingletonLifetimeManager)
                    || registration.LifetimeManager is ContainerControlledLifetimeManager
                    || registration.LifetimeManager.LifetimeType ==
                    typeof(ContainerControlledLifetimeManager))
                {
                    yield return new
                        SingletonRegistration(registration.RegisteredType, registration.Name);
                }
            }
        }
    }
}
