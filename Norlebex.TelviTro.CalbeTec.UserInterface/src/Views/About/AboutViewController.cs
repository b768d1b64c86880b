/*
 * Builds and shows a modal About dialog. The dialog service supplies the window, and the
 * controller sets its style, sizing, placement, result, translated title and buttons. The
 * container resolves the AboutView, injecting the IAboutViewModel that AboutView's constructor
 * requires, and the view becomes the window's content. ShowDialog is called last, after every
 * setting is in place.
 */
using System.Windows;
using Norlebex.Chinook.UserInterface;
using Norlebex.Chinook.UserInterface.Common.Windows;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Localization;
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.About
{
    /// <summary>
    /// Shows the About dialog: the application's name and version, and the way to the licence agreement.
    /// </summary>
    public class AboutViewController : IAboutViewController
    {
        private readonly IDialogWindowService _dialogWindowService;
        private readonly IContainer _container;
        private readonly ITranslationManager _translationManager;

        public AboutViewController(IDialogWindowService dialogWindowService, IContainer container, ITranslationManager translationManager)
        {
            _dialogWindowService = Guard.ArgumentNotNull(dialogWindowService, nameof(dialogWindowService));
            _container = Guard.ArgumentNotNull(container, nameof(container));
            _translationManager = Guard.ArgumentNotNull(translationManager, nameof(translationManager));
        }

        public void ShowAboutView()
        {
            var aboutDialogWindow = _dialogWindowService.CreateDialogWindow();
            aboutDialogWindow.DialogWindowStyle = DialogWindowStyle.IconAndTitle;
            // Sizing to content with resizing turned off lets the view's own layout fix the window
            // size.
            aboutDialogWindow.SizeToContent = SizeToContent.WidthAndHeight;
            aboutDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            aboutDialogWindow.ResizeMode = ResizeMode.NoResize;
            // The result is set to OK before the dialog opens, matching the only button it offers.
            aboutDialogWindow.Result = DialogWindowResult.OK;
            // The title is looked up by its resource key each time the dialog is built.
            aboutDialogWindow.Title = _translationManager.Translate("CalbeTec.UserInterface.Views.About.AboutView.Title");
            aboutDialogWindow.DialogWindowButtons = DialogWindowButtons.OK;
            // A view is resolved on each call, so every opening of the dialog gets content from
            // the container.
            aboutDialogWindow.Content = _container.Resolve<AboutView>();
            aboutDialogWindow.ShowDialog();
        }
    }
}
