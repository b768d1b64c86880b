using System.ComponentModel;
using Norlebex.General.Core;
using Norlebex.General.Presentation.Localization;

namespace Norlebex.Chinook.UserInterface.Common.Localization
{
    /// <summary>
    /// The current language of a translation manager, for display; changes are notified.
    /// </summary>
    public class LanguageInfo : INotifyPropertyChanged
    {
        private readonly ITranslationManager _translationManager;

        public LanguageInfo(ITranslationManager translationManager)
        {
            _translationManager = Guard.ArgumentNotNull(translationManager, nameof(translationManager));
            _translationManager.LanguageChanged += (sender, e) => PropertyChanged.Notify(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The language's name in itself, such as "Deutsch (Deutschland)".
        /// </summary>
        public string DisplayName => _translationManager.Language.NativeName;
    }
}
