/*
 * Contract for the About view's data: the user interface environment and a command for showing the
 * EULA.
 */
using System.Windows.Input;
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.About
{
    public interface IAboutViewModel
    {
        IUserInterfaceEnvironment UserInterfaceEnvironment { get; }

        ICommand ShowEulaCommand { get; }
    }
}
