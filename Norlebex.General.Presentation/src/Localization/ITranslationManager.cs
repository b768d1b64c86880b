/*
 * Contract for translating into the current Language, which ChangeLanguage sets. It adds key and
 * enum lookups without a culture argument to the culture-based provider it extends, along with a
 * try variant for enums, a LanguageChanged event and ForceRefresh.
 */
using System;
using System.Globalization;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Translates into the current language, which can be changed.
    /// </summary>
    public interface ITranslationManager : ITranslationProvider
    {
        string Translate(string translationKey);

        string TranslateEnum(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);

        bool TryToTranslateEnum(out string translation, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);

        CultureInfo Language { get; }

        event EventHandler<EventArgs> LanguageChanged;

        void ForceRefresh();

        void ChangeLanguage(CultureInfo cultureInfo);
    }
}
