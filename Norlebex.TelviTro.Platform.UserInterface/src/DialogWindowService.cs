/*
 * Builds dialog windows from the resource dictionaries that an IWindowResourceProvider names. Each
 * CreateDialogWindow call creates a new DialogWindow and reads the provider's dialog and message
 * box URIs at that moment.
 */
using Norlebex.Chinook.UserInterface;
using Norlebex.Chinook.UserInterface.Common.Windows;

namespace Norlebex.TelviTro.Platform.UserInterface
{
    /// <summary>
    /// Creates dialog windows styled with the application's window resources.
    /// </summary>
    public class DialogWindowService : IDialogWindowService
    {
        private readonly IWindowResourceProvider _windowResourceProvider;

        public DialogWindowService(IWindowResourceProvider windowResourceProvider)
        {
            _windowResourceProvider = windowResourceProvider;
        }

        public IDialogWindow CreateDialogWindow()
        {
            return new DialogWindow(_windowResourceProvider.DialogWindowResources, _windowResourceProvider.MessageBoxWindowResources);
        }
    }
}
