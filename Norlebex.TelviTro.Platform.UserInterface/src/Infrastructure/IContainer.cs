/*
 * Returns an instance of T from a dependency container.
 */
namespace Norlebex.TelviTro.Platform.UserInterface.Infrastructure
{
    public interface IContainer
    {
        T Resolve<T>();
    }
}
