/*
 * Guards closing of the main window with a modal confirmation dialog. VerifyShutdown subscribes a
 * handler to the event bus's MainWindowClosing event. Each close attempt then shows a fixed-size
 * dialog with ShutdownConfirmation content and no buttons, and it cancels the close unless the
 * dialog returns OK. AllowShutdown unsubscribes the handler and, through the dispatcher, closes
 * any dialog still open, passing OK.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using Norlebex.Chinook.UserInterface;
using Norlebex.Chinook.UserInterface.Common.Windows;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Common;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.Upgrade;
using Norlebex.General.Presentation.Threading;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Navigation
{
    public class ShutdownController : IShutdownController
    {
        private readonly IApplicationEventBus _applicationEventBus;
        private readonly IDialogWindowService _dialogWindowService;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Non-null only while the dialog is shown, so AllowShutdown's null-conditional call does
        /// nothing when no dialog is open.
        /// </summary>
        private IDialogWindow _dialogWindow;

        public ShutdownController(IApplicationEventBus applicationEventBus, IDialogWindowService dialogWindowService, IDispatcher dispatcher)
        {
            _applicationEventBus = applicationEventBus;
            _dialogWindowService = dialogWindowService;
            _dispatcher = dispatcher;
        }

        public void VerifyShutdown()
        {
            // Calling this twice subscribes twice, and one AllowShutdown call removes only one
            // subscription.
            _applicationEventBus.MainWindowClosing += OnApplicationEventBusMainWindowClosing;
        }

        public void AllowShutdown()
        {
            _applicationEventBus.MainWindowClosing -= OnApplicationEventBusMainWindowClosing;
            // Goes through the dispatcher so the dialog is closed on the dispatcher's thread; Send
            // priority puts the call ahead of other queued work.
            _dispatcher.BeginInvoke(new Action(() => _dialogWindow?.Close(DialogWindowButtons.OK)), DispatcherPriority.Send);
        }

        private void OnApplicationEventBusMainWindowClosing(object sender, CancelEventArgs e)
        {
            _dialogWindow = _dialogWindowService.CreateDialogWindow();
            _dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _dialogWindow.Width = 500;
            _dialogWindow.Height = 250;
            _dialogWindow.DialogWindowButtons = DialogWindowButtons.None;
            _dialogWindow.Title = "Accessories and Charger Update";
            _dialogWindow.Content = new ShutdownConfirmation();
            _dialogWindow.ResizeMode = ResizeMode.NoResize;
            // Blocks until the dialog closes; the field is cleared afterwards so a later
            // AllowShutdown does not touch a closed window.
            var windowResult = _dialogWindow.ShowDialog();
            _dialogWindow = null;
            // Any result other than OK keeps the main window open.
            e.Cancel = windowResult != DialogWindowResult.OK;
        }
    }
}
