using System;
using System.Globalization;
using JetBrains.Annotations;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Manages the translation of UI units (for example Labels, Buttons or Tooltips).
    /// </summary>
    public sealed class TranslationManager : ITranslationManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationManager"/> class.
        /// </summary>
        /// <param name="translationProviderControl">The translation provider that provides the translations.</param>
        /// <param name="enumLocalizationKeyProvider">The localization key provider for enums.</param>
        /// <exception cref="ArgumentNullException">translationProviderControl or enumLocalizationKeyProvider is null.</exception>
        public TranslationManager([NotNull] ITranslationProviderControl translationProviderControl,
            [NotNull] IEnumLocalizationKeyProvider enumLocalizationKeyProvider)
        {
            // Both dependencies are checked once here, so the other members use them without null
            // checks.
            _translationProviderControl = Guard.ArgumentNotNull(translationProviderControl, nameof(translationProviderControl));
            _enumLocalizationKeyProvider = Guard.ArgumentNotNull(enumLocalizationKeyProvider, nameof(enumLocalizationKeyProvider));
        }

        /// <summary>
        /// Translates the specified translation key.
        /// </summary>
        /// <param name="translationKey">The translation key.</param>
        /// <returns>
        /// Translation for specified translation key.
        /// </returns>
        public string Translate(string translationKey)
        {
            // Uses the current language, which is en-US until ChangeLanguage picks another one.
            return TranslateByCulture(translationKey, _language);
        }

        /// <summary>
        /// <para>Translates an enum value using the given translation type</para>
        /// <para>A key is built using the enum value, translation type and alternative meaning.</para>
        /// <para>This key is then used to fetch the translation.</para>
        /// </summary>
        /// <param name="enumValue">The enum value to translate.</param>
        /// <param name="translationType">Type of the translation to be used to translate the enum.</param>
        /// <param name="alternativeMeaning">(optional) Additional text to disambiguate multiple meanings of an enum value.</param>
        /// <exception cref="ArgumentNullException">
        /// enumValue is null
        /// </exception>
        /// <exception cref="ArgumentException">No enum type was given : enumValue</exception>
        /// <returns> Translation for specified enum value and settings. </returns>
        public string TranslateEnum(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
        {
            // This method does no argument checks of its own. Any rejection of a null or non-enum
            // value comes from the key provider.
            var enumValueLocalizationKey = _enumLocalizationKeyProvider.GetEnumValueLocalizationKey(enumValue, translationType, alternativeMeaning);
            
            return TranslateByCulture(enumValueLocalizationKey, _language);
        }
        
        /// <summary>
        /// Unlike TranslateEnum, this reports a missing translation as false instead of returning
        /// the provider's fallback text.
        /// </summary>
        public bool TryToTranslateEnum(out string translation, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
        {
            return TryToTranslateEnumByCulture(out translation, _language, enumValue, translationType, alternativeMeaning);
        }

        /// <summary>
        /// Gets the language used to translate keys.
        /// </summary>
        public CultureInfo Language
        {
            get { return _language; }
        }

        /// <summary>
        /// Occurs when <see cref="Language"/> changed (manually or due to <see cref="ForceRefresh"/>, base language file change or resource extension file change).
        /// </summary>
        public event EventHandler<EventArgs> LanguageChanged;

        /// <summary>
        /// Forces the translation manager to refresh all texts (fires <see cref="LanguageChanged"/>).
        /// </summary>
        public void ForceRefresh()
        {
            ClearCacheAndRaiseLanguageChanged();
        }

        /// <summary>
        /// Changes the language used to translate keys.
        /// </summary>
        /// <param name="cultureInfo">The culture information.</param>
        /// <exception cref="ArgumentNullException">
        /// cultureInfo is null.
        /// </exception>
        public void ChangeLanguage(CultureInfo cultureInfo)
        {
            // The null check comes before the neutral check, so a null culture raises
            // ArgumentNullException rather than a NullReferenceException.
            Guard.ArgumentNotNull(cultureInfo, nameof(cultureInfo));
            // Only specific cultures are accepted. For example, "de-DE" is accepted and "de" is
            // rejected.
            if (cultureInfo.IsNeutralCulture)
            {
                throw new ArgumentException("Given culture is not a specific language (neutral languages are not supported)");
            }

            // Setting an equal culture again is a no-op, so the cache is kept and LanguageChanged
            // does not fire.
            if (_language.Equals(cultureInfo) == false)
            {
                // The field is assigned before the event is raised, so handlers already read the
                // new Language.
                _language = cultureInfo;
                ClearCacheAndRaiseLanguageChanged();
            }
        }
        
        public string TranslateByCulture(string translationKey, CultureInfo cultureInfo)
        {
            return _translationProviderControl.TranslateByCulture(translationKey, cultureInfo);
        }

        public string TranslateEnumByCulture(CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
        {
            var localizationKey = _enumLocalizationKeyProvider.GetEnumValueLocalizationKey(enumValue, translationType, alternativeMeaning);

            return _translationProviderControl.TranslateByCulture(localizationKey, cultureInfo);
        }

        public bool TryToTranslateEnumByCulture(out string translation, CultureInfo cultureInfo, object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
        {
            var localizationKey = _enumLocalizationKeyProvider.GetEnumValueLocalizationKey(enumValue, translationType, alternativeMeaning);
            
            return _translationProviderControl.TryToTranslateByCulture(out translation, localizationKey, cultureInfo);
        }

        /// <summary>
        /// The cache is cleared before the event is raised. Handlers that re-translate on the event
        /// then read freshly loaded sources instead of cached entries.
        /// </summary>
        private void ClearCacheAndRaiseLanguageChanged()
        {
            _translationProviderControl.ClearCache();
            LanguageChanged.Notify(this, EventArgs.Empty);
        }

        private readonly ITranslationProviderControl _translationProviderControl;
        private readonly IEnumLocalizationKeyProvider _enumLocalizationKeyProvider;
        /// <summary>
        /// The default is a specific culture, so it already satisfies the rule that ChangeLanguage
        /// enforces.
        /// </summary>
        private CultureInfo _language = CultureInfo.GetCultureInfo("en-US");
    }
}
