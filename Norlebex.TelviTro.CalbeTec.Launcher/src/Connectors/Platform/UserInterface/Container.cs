/*
 * Lets the platform UI module resolve services through its own IContainer interface by forwarding
 * each Resolve call to the shared container.
 */
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.Platform.UserInterface
{
    public class Container : IContainer
    {
        private readonly IDependencyInjectionContainer _container;

        public Container(IDependencyInjectionContainer container)
        {
            _container = container;
        }

        public T Resolve<T>()
        {
            return _container.Resolve<T>();
        }
    }
}
