using System.Windows;
using Norlebex.Chinook.UserInterface.Common.Windows;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade
{
    /// <summary>
    /// Asks whether to close the application while an upgrade runs; its buttons close the dialog
    /// it is shown in with OK (close) or Cancel (keep running).
    /// </summary>
    public partial class ShutdownConfirmation
    {
        public ShutdownConfirmation()
        {
            InitializeComponent();
        }

        private void OnYes(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as IDialogWindow)?.Close(DialogWindowButtons.OK);
        }

        private void OnNo(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as IDialogWindow)?.Close(DialogWindowButtons.Cancel);
        }
    }
}
