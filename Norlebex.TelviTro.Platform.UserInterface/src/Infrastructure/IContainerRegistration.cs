/*
 * The registration calls of a dependency container; the user interface ContainerConfigurator uses
 * RegisterSingleton.
 */
namespace Norlebex.TelviTro.Platform.UserInterface.Infrastructure
{
    public interface IContainerRegistration
    {
        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingletonInstance<TTo>(TTo instance);
    }
}
