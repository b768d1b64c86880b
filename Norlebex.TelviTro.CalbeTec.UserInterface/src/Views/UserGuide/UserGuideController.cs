/*
 * Shows the user guide in a dialog. It builds an 800 by 600 resizable window through the dialog
 * service, resolves a UserGuideView from the container, and loads an RTF document from the
 * application's resources into that view's RichTextBox. It then sets the view as the dialog
 * content and shows it. Each call makes a new window and view and reloads the document.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using Norlebex.Chinook.UserInterface;
using Norlebex.Chinook.UserInterface.Common.Windows;
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Localization;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.UserGuide
{
    public class UserGuideController : IUserGuideController
    {
        private readonly ITranslationManager _translationManager;
        private readonly IDialogWindowService _dialogWindowService;
        private readonly IContainer _container;

        public UserGuideController(IDialogWindowService dialogWindowService, IContainer container, ITranslationManager translationManager)
        {
            _dialogWindowService = Guard.ArgumentNotNull(dialogWindowService, "dialogWindowService");
            _container = Guard.ArgumentNotNull(container, "container");
            _translationManager = Guard.ArgumentNotNull(translationManager, "translationManager");
        }

        public void ShowUserGuide()
        {
            IDialogWindow dialogWindow = _dialogWindowService.CreateDialogWindow();

            dialogWindow.DialogWindowStyle = DialogWindowStyle.IconAndTitle;
            // With SizeToContent set to Manual, the fixed Width and Height below are used rather
            // than the size of the loaded RTF content.
            dialogWindow.SizeToContent = SizeToContent.Manual;
            dialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dialogWindow.ResizeMode = ResizeMode.CanResizeWithGrip;
            dialogWindow.HasCloseButton = true;
            dialogWindow.Result = DialogWindowResult.OK;

            dialogWindow.Title = _translationManager.Translate("CalbeTec.UserInterface.Views.UserGuide.UserGuideView.Title");
            dialogWindow.DialogWindowButtons = DialogWindowButtons.OK;
            dialogWindow.Width = 800;
            dialogWindow.Height = 600;

            var view = _container.Resolve<UserGuideView>();
            // This is a pack URI into the CalbeTec.UserInterface assembly's resources. The same
            // English guide is loaded whatever language the translation manager has.
            var resourceUri = new Uri("pack://application:,,,/CalbeTec.UserInterface;component/Views/Userguide/User_Guide_AccUpdate_EN.rtf", UriKind.RelativeOrAbsolute);
            var resource = Application.GetResourceStream(resourceUri);

            // The range spans the whole document, so Load replaces any existing content of the
            // RichTextBox with the RTF text.
            var textRange = new TextRange(view.RichTextBox.Document.ContentStart,view.RichTextBox.Document.ContentEnd);

            // The using block disposes the resource stream as soon as loading finishes, before the
            // dialog is shown.
            using (var stream = resource.Stream)
            {
                textRange.Load(stream, DataFormats.Rtf);
            }

            dialogWindow.Content = view;
            dialogWindow.ShowDialog();
        }
    }
}
