/*
 * Resolves services by type for the application services layer.
 */
namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Infrastructure
{
    public interface IContainer
    {
        T Resolve<T>();
    }
}
