/*
 * View model for the About view. It exposes the user interface environment for binding, and a
 * command that opens the licence agreement through the EULA view controller.
 */
using System.Windows.Input;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Commands;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.Eula;
using Norlebex.TelviTro.Platform.UserInterface.Infrastructure;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.About
{
    public class AboutViewModel : IAboutViewModel
    {
        public AboutViewModel(IUserInterfaceEnvironment userInterfaceEnvironment, IEulaViewController eulaViewController)
        {
            UserInterfaceEnvironment = Guard.ArgumentNotNull(userInterfaceEnvironment, nameof(userInterfaceEnvironment));
            // The controller is checked but not stored in a field; the command's lambda captures
            // it, so it lives as long as the command does.
            Guard.ArgumentNotNull(eulaViewController, nameof(eulaViewController));
            // The command ignores its parameter, and no can-execute condition is given.
            ShowEulaCommand = new Command(o => eulaViewController.ShowEulaView());
        }

        public IUserInterfaceEnvironment UserInterfaceEnvironment { get; }

        public ICommand ShowEulaCommand { get; }
    }
}
