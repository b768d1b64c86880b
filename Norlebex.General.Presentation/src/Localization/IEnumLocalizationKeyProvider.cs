namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Gives the translation key of an enum value.
    /// </summary>
    public interface IEnumLocalizationKeyProvider
    {
        string GetEnumValueLocalizationKey(object enumValue, EnumTranslationType translationType, string alternativeMeaning);
    }
}
