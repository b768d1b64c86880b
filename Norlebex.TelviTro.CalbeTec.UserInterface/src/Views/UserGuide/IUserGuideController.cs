/*
 * Contract for a single call that shows the user guide.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.UserGuide
{
    public interface IUserGuideController
    {
        void ShowUserGuide();
    }
}
