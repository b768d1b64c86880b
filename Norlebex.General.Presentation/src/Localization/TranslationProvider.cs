using System;
using System.Collections.Generic;
using System.Globalization;
using Norlebex.General.Core;
using Norlebex.General.Core.Collections;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// The implementation of ITranslationProviderControl which support different TranslationFileTypes.
    /// </summary>
    internal sealed class TranslationProvider : ITranslationProviderControl
    {
        #region AddTranslationProvider

        /// <summary>
        /// Adds the translation provider.
        /// </summary>
        /// <param name="translationProvider">The translation provider.</param>
        /// <exception cref="System.ArgumentNullException">translationProvider is null.</exception>
        public void AddTranslationProvider(ITranslationProviderControl translationProvider)
        {
            // The order of adding sets the lookup priority, and the first provider that answers
            // wins. Duplicates are not filtered out.
            Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            _translationProviders.Add(translationProvider);
        }

        #endregion

        #region Implementation of ITranslationProviderControl

                /// <summary>
        /// Translates the specified translation key to a UI unit in the given culture. Returns the key in brackets when no translation is found.
        /// </summary>
        /// <param name="translationKey">The translation key.</param>
        /// <param name="cultureInfo">The culture information.</param>
        public string TranslateByCulture(string translationKey, CultureInfo cultureInfo)
        {
            // Null becomes an empty key, so no provider ever receives null.
            translationKey = translationKey ?? string.Empty;
            // When no provider answers, the key is returned in brackets, for example "Save"
            // becomes "[Save]" and a null key becomes "[]".
            foreach (ITranslationProviderControl provider in _translationProviders)
            {
                string translation = provider.TranslateByCulture(translationKey, cultureInfo);
                // Any non-null result, including an empty string, counts as a translation and
                // stops the search.
                if (translation != null)
                {
                    return translation;
                }
            }

            // Do not throw exceptions.
            return string.Format(CultureInfo.InvariantCulture, "[{0}]", translationKey);
        }
        
        /// <summary>
        /// Uses the same lookup order as TranslateByCulture but has no bracket fallback. When it
        /// returns false, translation is null.
        /// </summary>
        public bool TryToTranslateByCulture(out string translation, string translationKey, CultureInfo cultureInfo)
        {
            // Assigned first, so the out value is null even when no providers are registered.
            translation = null;
            translationKey = translationKey ?? string.Empty;
            foreach (ITranslationProviderControl provider in _translationProviders)
            {
                translation = provider.TranslateByCulture(translationKey, cultureInfo);
                if (translation != null)
                {
                    return true;
                }
            }

            return false;
        }

        public void ClearCache()
        {
            // Every provider is cleared, so no source keeps stale entries after a language change.
            _translationProviders.Foreach(provider => provider.ClearCache());
        }

        #endregion

        #region Private members

        private readonly List<ITranslationProviderControl> _translationProviders = new List<ITranslationProviderControl>();

        #endregion
    }
}
