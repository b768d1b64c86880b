using System;
using System.Globalization;
using System.Windows;
using JetBrains.Annotations;
using Norlebex.General.Core;

namespace Norlebex.General.Presentation.Localization
{
    /// <summary>
    /// Implementation of the TranslationContext. Does not allow language NOT to be set after creation.
    /// </summary>
    public sealed class TranslationContext : ITranslationContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationContext" /> class.
        /// </summary>
        /// <param name="translationProvider">The translation provider.</param>
        /// <param name="cultureInfo">The culture information.</param>
        /// <exception cref="System.ArgumentNullException">translationProvider or cultureInfo is null.</exception>
        public TranslationContext([NotNull] ITranslationProvider translationProvider, [NotNull] CultureInfo cultureInfo)
        {
            // A context is immutable. Any change to the language or provider produces a new
            // instance, which is what makes dependent bindings re-evaluate.
            _translationProvider = Guard.ArgumentNotNull(translationProvider, nameof(translationProvider));
            _cultureInfo = Guard.ArgumentNotNull(cultureInfo, nameof(cultureInfo));
        }

        #region Dependency properties for binding TranslationContext when XAML object DOES NOT know Language and TranslationProvider.

        #region TranslationContext

        /// <summary>
        /// The translation context property
        /// </summary>
        private static readonly DependencyProperty TranslationContextPropertyKey =
            DependencyProperty.RegisterAttached("TranslationContext", typeof(ITranslationContext), typeof(TranslationContext),
                new FrameworkPropertyMetadata (null, FrameworkPropertyMetadataOptions.Inherits));

        /// <summary>
        /// The translation context property
        /// </summary>
        public static readonly DependencyProperty TranslationContextProperty = TranslationContextPropertyKey;

        #endregion

        #region Language

        /// <summary>
        /// The language property
        /// </summary>
        public static readonly DependencyProperty LanguageProperty =
            DependencyProperty.RegisterAttached("Language", typeof(CultureInfo), typeof(TranslationContext), 
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnLanguageOrTranslationProviderChanged));

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <param name="target">The target.</param>
        public static CultureInfo GetLanguage(DependencyObject target)
        {
            return (CultureInfo)target.GetValue(LanguageProperty);
        }

        /// <summary>
        /// Sets the language.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetLanguage(DependencyObject target, CultureInfo value)
        {
            target.SetValue(LanguageProperty, value);
        }

        #endregion

        #region TranslationProvider

        /// <summary>
        /// The translation provider property
        /// </summary>
        public static readonly DependencyProperty TranslationProviderProperty =
            DependencyProperty.RegisterAttached("TranslationProvider", typeof(ITranslationProvider), typeof(TranslationContext),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, OnLanguageOrTranslationProviderChanged));

        /// <summary>
        /// Gets the translation provider.
        /// </summary>
        /// <param name="target">The target.</param>
        public static ITranslationProvider GetTranslationProvider(DependencyObject target)
        {
            return (ITranslationProvider)target.GetValue(TranslationProviderProperty);
        }

        /// <summary>
        /// Sets the translation provider.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetTranslationProvider(DependencyObject target, ITranslationProvider value)
        {
            target.SetValue(TranslationProviderProperty, value);
        }

        #endregion

        /// <summary>
        /// Gets the translation context.
        /// </summary>
        /// <param name="dp">The dp.</param>
        public static ITranslationContext GetTranslationContext(DependencyObject dp)
        {
            // This may return a context inherited from an ancestor, not only one set on this
            // element.
            return (ITranslationContext)dp.GetValue(TranslationContextProperty);
        }

        /// <summary>
        /// Sets the translation context.
        /// </summary>
        /// <param name="dp">The dp.</param>
        /// <param name="value">The value.</param>
        public static void SetTranslationContext(DependencyObject dp, ITranslationContext value)
        {
            // The context property inherits down the tree, so setting it on an element overrides
            // the ancestor's context for that whole subtree.
            dp.SetValue(TranslationContextPropertyKey, value);
        }

        /// <summary>
        /// Forces an update of the translation context of the specified dependency object.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <remarks>
        /// Calling this method is only required when the dependency object is no more displayed in the UI and will be
        /// displayed again.
        /// </remarks>
        public static void ForceContextUpdate(DependencyObject dependencyObject)
        {
            // A null object is ignored instead of throwing.
            if (dependencyObject == null)
            {
                return;
            }

            // Recomputes the context from the element's own Language and TranslationProvider, as
            // the property-change callback does.
            OnLanguageOrTranslationProviderChanged(dependencyObject);
        }

        private static void OnLanguageOrTranslationProviderChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            OnLanguageOrTranslationProviderChanged((DependencyObject)sender);
        }

        /// <summary>
        /// Language and TranslationProvider do not inherit, so both are read only from this
        /// element. Changing either one rebuilds the context here only.
        /// </summary>
        private static void OnLanguageOrTranslationProviderChanged(DependencyObject dependencyObject)
        {
            var translationProvider = GetTranslationProvider(dependencyObject);
            var language = GetLanguage(dependencyObject);

            // Apply new context if all data is available.
            if (translationProvider != null && language != null)
            {
                // With both values set locally, they fully define the context.
                SetTranslationContext(dependencyObject, new TranslationContext(translationProvider, language));
                return;
            }
            
            // The element's own context is cleared first, so this is the inherited context. It
            // supplies whichever half is not set locally.
            dependencyObject.ClearValue(TranslationContextPropertyKey);
            var translationContext = GetTranslationContext(dependencyObject);

            if (translationContext != null && translationProvider != null)
            {
                // Only the provider is set locally, so the language is kept. For example, a parent
                // context in de-DE with a local provider gives de-DE with that provider.
                SetTranslationContext(dependencyObject, new TranslationContext(translationProvider, translationContext.Language));
                return;
            }
            
            if (translationContext != null && language != null)
            {
                // Only the language is set locally, so the current provider is kept.
                SetTranslationContext(dependencyObject, new TranslationContext(translationContext.Provider, language));
                return;
            }

            // Clearing the local value lets the element inherit its ancestor's context again.
            dependencyObject.ClearValue(TranslationContextPropertyKey);
        }

        #endregion

        #region Implementation of ITranslationContext

        /// <summary>
        /// Gets the translation provider.
        /// </summary>
        public ITranslationProvider Provider
        {
            get { return _translationProvider; }
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        public CultureInfo Language
        {
            get { return _cultureInfo; }
        }

        /// <summary>
        /// (Synchronously) returns a translated value for the specified key in given language.
        /// </summary>
        /// <param name="translationKey">The translation key containing the value.</param>
        /// <returns>
        /// current value for the specified translation key.
        /// </returns>
        public string Translate(string translationKey)
        {
            // The culture is fixed at creation. A language change arrives as a new context, not as
            // a change to this one.
            return _translationProvider.TranslateByCulture(translationKey, _cultureInfo);
        }

        /// <summary>
        /// (Synchronously) returns a translated value for the specified enum value using the culture supplied.
        /// </summary>
        /// <param name="enumValue">Enumeration value.</param>
        /// <param name="translationType">Type of translation.</param>
        /// <param name="alternativeMeaning">Alternative meaning.</param>
        /// <returns>
        /// current value for the specified enum value.
        /// </returns>
        public string TranslateEnum(object enumValue, EnumTranslationType translationType, string alternativeMeaning = null)
        {
            return _translationProvider.TranslateEnumByCulture(_cultureInfo, enumValue, translationType, alternativeMeaning);
        }
        
        #endregion

        #region Private members

        private readonly ITranslationProvider _translationProvider;
        private readonly CultureInfo _cultureInfo;

        #endregion
    }
}
