/*
 * Returns an instance of T from a dependency container.
 */
namespace Norlebex.TelviTro.Platform.Tasks.Infrastructure
{
    public interface IContainer
    {
        T Resolve<T>();
    }
}
