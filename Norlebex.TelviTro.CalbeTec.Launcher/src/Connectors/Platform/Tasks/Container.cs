/*
 * Lets the Platform.Tasks module resolve services through its own IContainer interface by
 * forwarding each Resolve call to the shared container.
 */
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.Platform.Tasks
{
    public class Container : TelviTro.Platform.Tasks.Infrastructure.IContainer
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
