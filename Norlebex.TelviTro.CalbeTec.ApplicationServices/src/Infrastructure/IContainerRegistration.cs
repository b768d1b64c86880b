/*
 * Maps a service type to an implementation, plainly or as a singleton; TTo must derive from or
 * implement TFrom.
 */
namespace Norlebex.TelviTro.CalbeTec.ApplicationServices.Infrastructure
{
    public interface IContainerRegistration
    {
        void RegisterType<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
    }
}
