/*
 * Resolves services by type for the user interface layer.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure
{
    public interface IContainer
    {
        T Resolve<T>();
    }
}
