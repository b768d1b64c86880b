using System.Globalization;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// A translation provider with the language to translate into.
    /// </summary>
    public interface ITranslationContext
    {
        ITranslationProvider Provider { get; }

        CultureInfo Language { get; }

        string Translate(string translationKey);

        string TranslateEnum(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null);
    }
}
