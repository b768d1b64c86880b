using System.Globalization;
using System.Resources;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Implements the ITranslationProviderControl for ResourceManager.
    /// </summary>
    internal sealed class ResourceFileTranslationProvider : ITranslationProviderControl
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceFileTranslationProvider"/> class.
        /// </summary>
        /// <param name="resourceManager">The resource manager.</param>
        public ResourceFileTranslationProvider(ResourceManager resourceManager)
        {
            _resourceManager = Guard.ArgumentNotNull(resourceManager, nameof(resourceManager));
        }

        /// <summary>
        /// Translates the specified translation key to a UI unit in the given culture. Returns null when no translation is found.
        /// </summary>
        /// <param name="translationKey">The translation key.</param>
        /// <param name="cultureInfo">The culture information.</param>
        public string TranslateByCulture(string translationKey, CultureInfo cultureInfo)
        {
            // A resource that is not a string gives null, just like a missing key, so a
            // surrounding provider chain moves on to the next source.
            return _resourceManager.GetObject(translationKey, cultureInfo) as string;
        }
        
        public bool TryToTranslateByCulture(out string translation, string translationKey, CultureInfo cultureInfo)
        {
            translation = _resourceManager.GetObject(translationKey, cultureInfo) as string;
            // Returns true only for string resources.
            return translation != null;
        }
        
        public void ClearCache()
        {
            // Drops the loaded resource sets, so the next lookup reloads them from their source.
            _resourceManager.ReleaseAllResources();
        }
        
        private readonly ResourceManager _resourceManager;
    }
}
