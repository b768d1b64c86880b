/*
 * Creates the dependency injection container for the launcher.
 */
using Norlebex.General.IoC;

namespace Norlebex.TelviTro.CalbeTec.Launcher.Container
{
    public interface IContainerFactory
    {
        IDependencyInjectionContainer CreateContainer();
    }
}
