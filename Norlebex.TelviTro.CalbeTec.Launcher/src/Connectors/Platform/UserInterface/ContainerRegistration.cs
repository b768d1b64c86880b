/*
 * Lets the platform UI module register types, singletons and ready-made instances on the shared
 * container. Each call is forwarded unchanged.
 */
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;
using Norlebex.General.Core;
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.Platform.UserInterface
{
    public class ContainerRegistration : IContainerRegistration
    {
        private readonly IDependencyInjectionContainer _container;

        public ContainerRegistration(IDependencyInjectionContainer container)
        {
            // A null container is rejected here, at construction, instead of failing at the first
            // registration.
            _container = Guard.ArgumentNotNull(container, "container");
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterType<TFrom, TTo>();
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _container.RegisterSingleton<TFrom, TTo>();
        }

        public void RegisterSingletonInstance<TTo>(TTo instance)
        {
            _container.RegisterSingletonInstance<TTo>(instance);
        }
    }
}
