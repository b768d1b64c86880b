/*
 * Lets a module register its types through the registration it is given.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure
{
    public interface IContainerConfigurator
    {
        void Configure(IContainerRegistration containerRegistration);
    }
}
