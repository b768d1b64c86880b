/*
 * Wraps a child container so that UI framework code can dispose it and register externally
 * controlled instances on it. All other registration and resolve members come unchanged from
 * DependencyInjectionContainerAdapter.
 */
using Norlebex.General.IoC;
using Norlebex.General.Presentation.Infrastructure;
using IDependencyInjectionContainer = Norlebex.General.IoC.IDependencyInjectionContainer;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Connectors.UiFramework.Infrastructure
{
    public sealed class ChildDependencyInjectionContainerAdapter : DependencyInjectionContainerAdapter, IChildDependencyInjectionContainer
    {
        private readonly IDependencyInjectionContainer _container;

        public ChildDependencyInjectionContainerAdapter(IDependencyInjectionContainer container)
            : base(container)
        {
            _container = container;
        }

        public void Dispose()
        {
            // Disposes the wrapped child container itself, through a second reference to the same
            // object handed to the base class.
            _container.Dispose();
        }

        public void RegisterExternallyControlledInstance<T>(T instance)
        {
            _container.RegisterExternallyControlledInstance(instance);
        }
    }
}
