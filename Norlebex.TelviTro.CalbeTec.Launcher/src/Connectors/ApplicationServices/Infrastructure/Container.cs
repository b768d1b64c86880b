/*
 * Gives the ApplicationServices module a Resolve method of its own by forwarding each call,
 * unchanged, to the application's shared dependency injection container.
 */
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.ApplicationServices.Infrastructure
{
    public class Container : CalbeTec.ApplicationServices.Infrastructure.IContainer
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
