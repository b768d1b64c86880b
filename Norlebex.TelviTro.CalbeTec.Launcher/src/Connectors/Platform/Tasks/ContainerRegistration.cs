/*
 * Lets the Platform.Tasks module add registrations to the shared container through its own
 * registration interface. Each method forwards its type arguments or instance unchanged. The
 * container is not null-checked here, so a null one only fails at the first call.
 */
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.Platform.Tasks
{
    public class ContainerRegistration : TelviTro.Platform.Tasks.Infrastructure.IContainerRegistration
    {
        private readonly IDependencyInjectionContainer _container;

 
        public ContainerRegistration(IDependencyInjectionContainer container)
        {
            _container = container;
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
