/*
 * Adapts the shared dependency injection container to the UI framework's own container interface.
 * Registration and Resolve calls are forwarded with their type arguments, names and initialize
 * callbacks unchanged. Bootstrapper uses it to register the workflow and background task services.
 */
using System;
using Norlebex.General.IoC;
using Norlebex.General.Presentation.Infrastructure;
using IDependencyInjectionContainer = Norlebex.General.IoC.IDependencyInjectionContainer;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.UiFramework.Infrastructure
{
    public class DependencyInjectionContainerAdapter : Norlebex.General.Presentation.Infrastructure.IDependencyInjectionContainer
    {
        private readonly IDependencyInjectionContainer _container;

        public DependencyInjectionContainerAdapter(IDependencyInjectionContainer container)
        {
            _container = container;
        }

        public void RegisterSingleton<TTo>()
        {
            _container.RegisterSingleton<TTo>();
        }

        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            _container.RegisterSingletonInstance(instance);
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        public void RegisterSingleton<TFrom, TTo>(Action<TTo> initializeCallback) where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(initializeCallback);
        }

        /// <summary>
        /// Forwards the name and callback together, so a named singleton keeps its initializer.
        /// </summary>
        public void RegisterSingleton<TFrom, TTo>(string name, Action<TTo> initializeCallback) where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>(name, initializeCallback);
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }

        public IChildDependencyInjectionContainer CreateChildContainer()
        {
            // Each call makes a new child of the wrapped container and wraps it in the child
            // adapter. The caller then owns it and has to dispose it.
            return new ChildDependencyInjectionContainerAdapter(_container.CreateChildContainer());
        }
    }
}
