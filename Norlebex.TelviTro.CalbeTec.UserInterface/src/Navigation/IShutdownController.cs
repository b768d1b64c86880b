/*
 * Contract for switching a close-confirmation guard on the main window on and off.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Navigation
{
    public interface IShutdownController
    {
        void VerifyShutdown();
        void AllowShutdown();
    }
}
