/*
 * A language entry for the settings menu. Select switches the translation manager to this culture
 * and, if a main window exists, sets that window's translation language as well. IsSelected is
 * computed from the manager's current language, so every entry updates when the language changes.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Commands;
using Norlebex.General.Presentation.Localization;

namespace Norlebex.TelviTro.CalbeTec.UserInterface.Views.Settings
{
    /// <summary>
    /// A language of the settings menu; selecting it changes the language of the translations and of the main window.
    /// </summary>
    public class LanguageViewModel : INotifyPropertyChanged
    {
        private readonly CultureInfo _culture;
        private readonly ITranslationManager _translationManager;

        public LanguageViewModel(CultureInfo culture, ITranslationManager translationManager)
        {
            _culture = Guard.ArgumentNotNull(culture, nameof(culture));
            _translationManager = Guard.ArgumentNotNull(translationManager, nameof(translationManager));
            SelectCommand = new Command(o => Select());
            // Every entry listens for language changes, so when one entry is selected, the entry
            // that was selected before also clears its mark.
            _translationManager.LanguageChanged += (sender, e) => PropertyChanged.Notify(this, nameof(IsSelected));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string DisplayName => _culture.NativeName;

        /// <summary>
        /// Compares full culture names, so "de" and "de-CH" count as different languages.
        /// </summary>
        public bool IsSelected => _translationManager.Language.Name == _culture.Name;

        public ICommand SelectCommand { get; }

        private void Select()
        {
            _translationManager.ChangeLanguage(_culture);
            // Without an application or main window, only the translation manager changes.
            if (Application.Current?.MainWindow != null)
            {
                TranslationContext.SetLanguage(Application.Current.MainWindow, _culture);
            }
        }
    }
}
