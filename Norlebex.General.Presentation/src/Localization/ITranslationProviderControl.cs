/*
 * Contract for a translation source: key lookup by culture, a try variant that reports success,
 * and clearing of its cache.
 */
using System.Globalization;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// A source of translations.
    /// </summary>
    public interface ITranslationProviderControl
    {
        string TranslateByCulture(string translationKey, CultureInfo cultureInfo);

        bool TryToTranslateByCulture(out string translation, string translationKey, CultureInfo cultureInfo);

        void ClearCache();
    }
}
