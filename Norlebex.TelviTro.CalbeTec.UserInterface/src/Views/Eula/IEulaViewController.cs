/*
 * Contract for a single call that shows the EULA view.
 */
namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Eula
{
    public interface IEulaViewController
    {
        void ShowEulaView();
    }
}
