/*
 * Contract for a single call that shows the About view.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.About
{
    public interface IAboutViewController
    {
        void ShowAboutView();
    }
}
