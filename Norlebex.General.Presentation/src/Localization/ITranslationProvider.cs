/*
 * Contract for translating a key or an enum value into a given culture. Enum lookups take the
 * wanted text type and an optional alternative meaning, and the try variant reports success and
 * returns the text by out parameter.
 */
using System.Globalization;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Translates keys and enum values into a given language.
    /// </summary>
    public interface ITranslationProvider
    {
        string TranslateByCulture(string translationKey, CultureInfo cultureInfo);

        string TranslateEnumByCulture(CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);

        bool TryToTranslateEnumByCulture(out string translation, CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);
    }
}
