/*
 * Lets the CalbeTec user interface module register types, singletons and instances on the shared
 * container. Each call is forwarded unchanged.
 */
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.General.Core;
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.UserInterface.Infrastructure
{
    public class ContainerRegistration : IContainerRegistration
    {
        private readonly IDependencyInjectionContainer _container;    

        public ContainerRegistration(IDependencyInjectionContainer container)
        {
            // A null container fails here at construction, not at the first registration.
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
