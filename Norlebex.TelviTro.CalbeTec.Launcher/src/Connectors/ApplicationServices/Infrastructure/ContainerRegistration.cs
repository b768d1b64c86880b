/*
 * Adapts the application services' registration interface to the general dependency injection
 * container by forwarding each generic call unchanged. The container is passed in at construction
 * and kept for every later registration.
 */
using Norlebex.General.Core;
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.ApplicationServices.Infrastructure
{
    public class ContainerRegistration : CalbeTec.ApplicationServices.Infrastructure.IContainerRegistration
    {
        private readonly IDependencyInjectionContainer _container;

        public ContainerRegistration(IDependencyInjectionContainer container)
        {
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
    }
}
