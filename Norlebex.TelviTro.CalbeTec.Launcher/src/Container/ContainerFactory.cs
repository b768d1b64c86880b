/*
 * Supplies Bootstrapper with a new dependency injection container from the library factory on
 * every call.
 */
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Container
{
    public class ContainerFactory : IContainerFactory
    {
        public IDependencyInjectionContainer CreateContainer()
        {
            return DependencyInjectionContainerFactory.CreateDependencyInjectionContainer();
        }
    }
}
