/*
 * Lets a module register its types through the registration it is given.
 */
namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Infrastructure
{
    public interface IContainerConfigurator
    {
        void Configure(IContainerRegistration containerRegistration);
    }
}
