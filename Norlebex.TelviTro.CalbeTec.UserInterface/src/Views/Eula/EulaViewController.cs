/*
 * Shows a modal, non-resizable message-box dialog with an end-user license agreement loaded from
 * an RTF resource compiled into the application. The constructor null-checks and stores three
 * services. ShowEulaView configures a dialog window, resolves the view from the container, fills
 * its rich text box from the resource and blocks until the user dismisses the dialog.
 */
using Norlebex.Chinook.UserInterface;
using Norlebex.Chinook.UserInterface.Common.Windows;
using Norlebex.TelviTro.CalbeTec.UserInterface.Infrastructure;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Localization;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Resources;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Eula
{
    public class EulaViewController : IEulaViewController
    {
        private readonly IDialogWindowService _dialogWindowService;
        private readonly IContainer _container;
        private readonly ITranslationManager _translationManager;

        public EulaViewController(IDialogWindowService dialogWindowService, IContainer container, ITranslationManager translationManager)
        {
            _dialogWindowService = Guard.ArgumentNotNull(dialogWindowService, nameof(dialogWindowService));
            _container = Guard.ArgumentNotNull(container, nameof(container));
            _translationManager = Guard.ArgumentNotNull(translationManager, nameof(translationManager));
        }

        public void ShowEulaView()
        {
            var eulaDialogWindow = _dialogWindowService.CreateDialogWindow();
            eulaDialogWindow.DialogWindowStyle = DialogWindowStyle.MessageBox;
            eulaDialogWindow.SizeToContent = SizeToContent.WidthAndHeight;
            eulaDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            eulaDialogWindow.ResizeMode = ResizeMode.NoResize;
            eulaDialogWindow.HasCloseButton = false;
            // The result is preset to OK, and the window offers only an OK button and no close
            // button.
            eulaDialogWindow.Result = DialogWindowResult.OK;
            eulaDialogWindow.Title = _translationManager.Translate("CalbeTec.UserInterface.Views.Eula.EulaView.Title");
            eulaDialogWindow.DialogWindowButtons = DialogWindowButtons.OK;
            // With SizeToContent set to WidthAndHeight, the window grows to fit the loaded text
            // but stops at 800 by 600.
            eulaDialogWindow.MaxWidth = 800;
            eulaDialogWindow.MaxHeight = 600;
            var eulaView = _container.Resolve<EulaView>();
            // The pack URI names a resource built into the CalbeTec.UserInterface assembly, not a
            // file on disk.
            var resourceStream = Application.GetResourceStream(new Uri("pack://application:,,,/CalbeTec.UserInterface;component/Views/Eula/NorlebexEULA_NorlebexFirmwareUpgrader.rtf", UriKind.RelativeOrAbsolute));
            // The range spans the whole document from start to end, so Load replaces any content
            // the view already had.
            TextRange textRange = new TextRange(eulaView.RichTextBox.Document.ContentStart, eulaView.RichTextBox.Document.ContentEnd);
            // The using block disposes the resource stream as soon as the RTF has been read.
            using (var stream = resourceStream.Stream)
            {
                textRange.Load(stream, DataFormats.Rtf);
            }
            // Content is assigned after loading, so the window measures the filled view.
            eulaDialogWindow.Content = eulaView;
            eulaDialogWindow.ShowDialog();
        }
    }
}
