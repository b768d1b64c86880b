/*
 * Backs the settings view. Two commands open the About view and the user guide through the
 * injected controllers. The language list comes from the language service, and the
 * current-language info from the translation manager. The commands only call into the controllers,
 * so what each one shows is decided there.
 */
using Norlebex.Chinook.UserInterface.Common.Localization;
using Norlebex.TelviTro.CalbeTec.ApplicationServices.Localization;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.About;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.Settings;
using Norlebex.TelviTro.CalbeTec.UserInterface.Views.UserGuide;
using Norlebex.General.Presentation.Commands;
using Norlebex.General.Presentation.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views
{
    public class SettingsViewModel : ISettingsViewModel
    {
        private readonly ITranslationManager _translationManager;
        private readonly IAboutViewController _aboutViewController;
        private readonly IUserGuideController _userGuideController;
        private readonly ILanguageService _languageService;


        /// <summary>
        /// Arguments are stored without null checks. A null controller fails only when its command
        /// runs, and a null language service fails only when Languages is read.
        /// </summary>
        public SettingsViewModel(ITranslationManager translationManager, IAboutViewController aboutViewController, IUserGuideController userGuideController, ILanguageService languageService)
        {
            _translationManager = translationManager;
            _aboutViewController = aboutViewController;
            _userGuideController = userGuideController;
            _languageService = languageService;


            ShowAboutCommand = new Command(o => _aboutViewController.ShowAboutView());
            ShowUserGuideCommand = new Command(o => _userGuideController.ShowUserGuide());
            // LanguageInfo is created once at construction and shares the translation manager with
            // every LanguageViewModel.
            LanguageInfo = new LanguageInfo(_translationManager);
        }

        public ICommand ShowAboutCommand { get; }

        public ICommand ShowUserGuideCommand { get; }

        /// <summary>
        /// Each read runs a lazy Select that builds one new LanguageViewModel per language. Items
        /// are therefore not reused between enumerations, and state kept on them is lost when the
        /// list is read again.
        /// </summary>
        public IEnumerable<LanguageViewModel> Languages
        {
            get { return _languageService.Languages.Select(x => new LanguageViewModel(x, _translationManager)); }
        }
        public LanguageInfo LanguageInfo { get; }
    }
}
