using Norlebex.Chinook.UserInterface.Common.Windows;

namespace Norlebex.Chinook.UserInterface
{
    public interface IDialogWindowService
    {
        /// <summary>
        /// A new dialog window, to be set up and then shown.
        /// </summary>
        IDialogWindow CreateDialogWindow();
    }
}
